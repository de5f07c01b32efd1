/*
 * On start, loads every CraftingItem asset found in Resources, turns each into an entry holding
 * its id and a "name; description" string, serializes the list with JsonUtility and writes it to
 * dane4.json under the persistent data path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace JsonExportert
{
    public class JsonExporter : MonoBehaviour
    {
        private void Start()
        {
            ItemContainerJson containerJson = GetItemsArray();
            ExportToJSON(containerJson);
        }

        private ItemContainerJson GetItemsArray()
        {
            // An empty path searches every Resources folder, and the type filter lets the Cast
            // succeed.
            CraftingItem[] itemsInResources = Resources.LoadAll("", typeof(CraftingItem)).Cast<CraftingItem>().ToArray();


            ItemContainerJson container = new ItemContainerJson();
            foreach (var item in itemsInResources)
            {
                // An item named Sword with description Sharp yields "Sword; Sharp".
                string text = item.name + "; " + item.description;
                ItemToJson singleItem = new ItemToJson(item.id, text);
                container.items.Add(singleItem);
            }


            return container;
        }

        private void ExportToJSON(ItemContainerJson itemContainer)
        {
            string path = Application.persistentDataPath + "/dane4.json";
            string tj = JsonUtility.ToJson(itemContainer);
            File.CreateText(path).Close();
            // WriteAllText replaces any earlier content, so each run leaves only the latest
            // export.
            File.WriteAllText(path, tj);
        }

        [System.Serializable]
        public class ItemContainerJson
        {
            /// <summary>
            /// Initialized inline so Add never meets a null list; JsonUtility writes it as the
            /// "items" array.
            /// </summary>
            public List<ItemToJson> items = new List<ItemToJson>();
        }

        [System.Serializable]
        public class ItemToJson
        {
            public int id;
            public string en;
            public string pl;

            public ItemToJson(int id, string en)
            {
                this.id = id;
                this.en = en;
                // Only en receives the combined text; pl is exported empty.
                this.pl = "";
            }
        }
    } 
}
