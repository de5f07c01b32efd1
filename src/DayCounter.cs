/*
 * Shows the day number as three digit images taken from a texture table. It also shows a "Day N"
 * text when a new day begins.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DayCounter : MonoBehaviour
{
    public Texture[] numbers;
    public Transform daysParent;
    public TextMeshProUGUI nextDay;

    public static DayCounter instance;
    private void Awake() {
        instance = this;
    }

    public void SetNumber(int number) {

        AllObjects.DestroyInsideParent(daysParent);
        // Only the last three digits are kept, and unused slots stay 0. Example: 1234 becomes 234
        // and fills the array as [4, 3, 2], ones first. 7 gives [7, 0, 0].
        number = number % 1000;
        int[] tabOfNumbers = new int[3];
        int digits = number.ToString().Length;

        for(int i = 0;i < digits; i++) {
            if(i == 0) {
                tabOfNumbers[i] = number % 10;
            } else {
                tabOfNumbers[i] = (number / (int)Mathf.Pow(10, i)) % 10;
            }
        }

        for(int i = 0;i < 3;i++) {
            GameObject ob = new GameObject();
            // numbers is indexed by digit, so it needs entries 0 through 9. Images are added in
            // array order.
            ob.AddComponent<RawImage>().texture = numbers[tabOfNumbers[i]];
            ob.transform.SetParent(daysParent, false);
        }
    }

    public void ShowNextDay(int day) {
        string text = "Day " + day;
        nextDay.text = text;
        nextDay.gameObject.SetActive(true);
    }


}
