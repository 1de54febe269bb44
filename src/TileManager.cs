/*
 * Builds a LayTiles grid centered on this object from the inspector values. While the left mouse
 * button is held, it logs the cell under the cursor, and its gizmos show toggled cells crossed
 * out.
 */
using UnityEngine;

public class TileManager : MonoBehaviour {

    public GameObject tileTransform;

    public int row;
    public int col;
    public float spacing;
    public float width;
    public float height;
    
    public LayTiles layTiles = new LayTiles();
    
    void Start()
    {
        layTiles.Active(row, col, spacing, width, height, transform.position, ANCHOR_METHOD.MIDDLE_CENTER);
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Mouse pixels are shifted so the screen center becomes the origin, with no world
            // conversion; GetPoint reports -1,-1 outside the grid.
            Vector3 mousePosition = new Vector3(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2, 0);
            
            int x = 0;
            int y = 0;

            layTiles.GetPoint(mousePosition, out x, out y);

            Debug.Log("[ x: " + x + "] [ y: " + y + " ]\n" + "[ mX: " + mousePosition.x + "] [ mY: " + mousePosition.y + " ]");
        }
    }

    void OnDrawGizmos()
    {
        layTiles.OnDrawGizmos();
    }
}
