// Stand-in for Rewired.Data.UserDataStore (as UserDataStore_PlayerPrefs): keeps player 0's keyboard bindings in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace Rewired.Data
{
    public class UserDataStore
    {
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Converters = { new JsonStringEnumConverter() } };

        static string FilePath => Path.Combine(Application.persistentDataPath, "RewiredUserData.json");

        public void Save()
        {
            var saved = new List<SavedMap>();
            foreach (ControllerMap map in ReInput.player.maps)
            {
                var s = new SavedMap { category = map.categoryName, layout = map.layoutName };
                foreach (ActionElementMap e in map.elementMaps)
                    s.bindings.Add(new SavedBinding { action = e.actionId, key = e.keyCode, contribution = e.axisContribution });
                saved.Add(s);
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved, json));
        }

        /// <summary>Puts the saved bindings into the player's maps of the same category and layout; no file, no change.</summary>
        public void Load()
        {
            if (!File.Exists(FilePath)) return;
            foreach (SavedMap s in JsonSerializer.Deserialize<List<SavedMap>>(File.ReadAllText(FilePath), json))
            {
                ControllerMap map = ReInput.player.controllers.maps.GetMap(ControllerType.Keyboard, 0, s.category, s.layout);
                if (map == null) continue;
                map.elementMaps.Clear();
                foreach (SavedBinding b in s.bindings) map.Add(b.action, b.key, b.contribution);
            }
        }

        class SavedMap
        {
            public string category, layout;
            public List<SavedBinding> bindings = new List<SavedBinding>();
        }

        class SavedBinding
        {
            public int action;
            public KeyCode key;
            public Pole contribution;
        }
    }
}
