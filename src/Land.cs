/*
 * Polygon area made from the dots transforms in order, with an even-odd point-in-polygon test that
 * humans use to stay inside. Update logs whether a left click falls inside, and OnDrawGizmos draws
 * the closed outline.
 */
using UnityEngine;

public class Land : MonoBehaviour {

    
    public Transform[] dots;
    public Transform center;

    private float totalNumberOfDots;

    void Start()
    {
        totalNumberOfDots = dots.Length;
    }

    /// <summary>
    /// Does what Start does, for lands whose Start has not run yet.
    /// </summary>
    public void SetTotalNumberOfDots()
    {
        totalNumberOfDots = dots.Length;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (IsContain(temp))
            {
                Debug.Log("Contain");
            }
            else
            {
                Debug.Log("not Contain");
            }
        }
    }

    public bool IsContain(Vector3 _position)
    {
        // The dot count stays zero until Start or SetTotalNumberOfDots copies it, so every test
        // returns false before then; fewer than three dots also give false.
        if (totalNumberOfDots < 3)
        {
            return false;
        }

        int j = dots.Length - 1;
        bool result = false;

        for (int i = 0; i < totalNumberOfDots; i++)
        {
            Vector3 iP = dots[i].position;
            Vector3 jP = dots[j].position;
            
            if ((iP.y < _position.y && jP.y >= _position.y) || (jP.y < _position.y && iP.y >= _position.y))
            {
                // Counts the edges crossed by a ray running left from the point and flips the
                // result at each crossing. For the square (0,0),(2,0),(2,2),(0,2) and the point
                // (1,1), only the left edge crosses, at x 0, so the result is true.
                if (iP.x + (_position.y - iP.y) / (jP.y - iP.y) * (jP.x - iP.x) < _position.x)
                {
                    result = !result;
                }
            }

            j = i;
        }
        
        return result;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;

        int j = dots.Length - 1;

        for (int i = 0; i < dots.Length; i++)
        {
            Gizmos.DrawLine(dots[i].position, dots[j].position);
            j = i;
        }
    }
}
