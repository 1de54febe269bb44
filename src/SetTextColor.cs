/*
 * Tints a TextMesh label with pressedColor while a press that began on its parent's collider stays
 * over that collider, restoring the label's starting color when the pointer leaves or the button
 * is released. Update marks the label selected on mouse down, and ChangeText then tracks hover and
 * release each frame. The parent needs a Collider and this object a TextMesh, and the starting
 * color is read in Start.
 */
using UnityEngine;


public class SetTextColor : MonoBehaviour
{
    public Color pressedColor;
    private Color originColor;
    private bool isSelected = false;
    private bool buttonPressed = false;

    // Use this for initialization
    void Start()
    {
        originColor = this.GetComponent<TextMesh>().color;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (transform.parent.GetComponent<Collider>().Raycast(ray, out hit, 100000000.0f))
            {
                // The second cast stops just short of the collider hit, so selection needs nothing
                // else in front of it.
                if (!Physics.Raycast(ray, hit.distance - 0.01f))
                    isSelected = true;
            }
        }
        ChangeText();
    }

    void ChangeText()
    {
        if (!isSelected)
            return;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        bool isRaycasted = this.transform.parent.GetComponent<Collider>().Raycast(ray, out hit, Mathf.Infinity);
        // The buttonPressed flag makes the color change only when hover state flips, not every
        // frame.
        if (buttonPressed && !isRaycasted)
        {
            this.GetComponent<TextMesh>().color = originColor;
            buttonPressed = false;
        }
        else if (!buttonPressed && isRaycasted)
        {
            this.GetComponent<TextMesh>().color = pressedColor;
            buttonPressed = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            this.GetComponent<TextMesh>().color = originColor;
            buttonPressed = false;
            isSelected = false;
        }
    }
}
