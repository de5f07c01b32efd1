using TMPro;
using UnityEngine;

// Description: Funkcja przypisuje widget do przemieszczającego się elementu
public class AnchorGUI : MonoBehaviour {
    public TextMeshProUGUI text;
    Vector3 position;

    RectTransform rect;


    // Start is called before the first frame update
    private void Start() {
        rect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    private void Update() {
        // Recomputed every frame, so the widget tracks the world point as the camera moves.
        rect.anchoredPosition = ConvertPosition.WorldToGUI(position);
    }

    public void SetGUI(Vector3 pos, int damage) {
        text.text = damage.ToString();
        position = pos;
        // The object may start inactive; setting a position activates it.
        gameObject.SetActive(true);
    }

    public void SetGUI(Vector3 pos, string displayText) {
        text.text = displayText;
        position = pos;
        gameObject.SetActive(true);
    }
}
