using UnityEngine;

/// <summary>
/// Which point of the whole grid centerPosition refers to.
/// </summary>
public enum ANCHOR_METHOD
{
    UPPER_LEFT,
    UPPER_CENTER,
    UPPER_RIGHT,
    MIDDLE_LEFT,
    MIDDLE_CENTER,
    MIDDLE_RIGHT,
    BOTTOM_LEFT,
    BOTTOM_CENTER,
    BOTTOM_RIGHT
}

/// <summary>
/// Grid of row × column tiles. Row index grows downward from top, column index grows rightward from
/// left. Cell centres are kept, along with a per-cell mark for gizmos.
/// </summary>
public class LayTiles
{
    private int row;            // 행
    private int column;         // 열

    private ANCHOR_METHOD anchor; // 설치 기준

    private float tileWith;     // 타일의 넓이
    private float tileHeigth;   // 타일의 높이
    
    private Vector3 centerPosition; // 시작위치의 타일의 중앙 좌표    
    private Vector3[,] position;    // 타일 마다의 중앙 좌표

    // use only LayTilesGizmo
    private float left;         // 왼쪽 모서리
    private float top;          // 위쪽 모서리
    private float width;        // 가로 전체 넓이
    private float height;       // 세로 전체 넓이

    private Vector3[,] gizmoLines;      // 점의 좌표
    private bool[,] gizmoChecked;       // 잡혀진 범위 표시

    // 좌표를 받아왔을때 변경하기 위한 임시저장소
    private Vector3 convertPosition;

    // 초기화 했는지 판단한다.
    private bool initialize;

    /// <summary>
    ///  행과 열을 전달받으면 타일에대한 좌표값을 반환합니다.
    ///  ANCHOR_METHOD는 반환된 좌표값이 기준이됩니다. 디폴트 값은 중앙 입니다.
    /// </summary>
    public Vector3[,] Active(int _row = 1, int _column = 1, float _spacing = 0.0f, float _tileWidth = 1.0f, float _tileHeight = 1.0f, 
        Vector3 _centerPosition = new Vector3(), ANCHOR_METHOD _anchor = ANCHOR_METHOD.MIDDLE_CENTER)
    {
        this.anchor = _anchor;

        this.row = _row;
        this.column = _column;
        this.tileWith = _tileWidth;
        this.tileHeigth = _tileHeight;
        this.centerPosition = _centerPosition;
        // setgizmo
        this.gizmoLines = new Vector3[this.row, this.column];
        this.gizmoChecked = new bool[this.row, this.column];
        // Calc width and height
        width  = tileWith * column;
        height = tileHeigth * row;

        // CalcEdge reads width and height, so it must run after them.
        CalcEdge();

        position = new Vector3[row, column];

        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                // Example: 2×3 grid, 1×1 tiles, centre (0,0), MIDDLE_CENTER gives width 3, height
                // 2, left -1.5, top 1. Cell [0,0] is at (-1, 0.5) and cell [1,2] at (1, -0.5).
                position[i, j] = new Vector3(left + tileWith * 0.5f + tileWith * j, top - tileHeigth * 0.5f + tileHeigth * i * -1, 0.0f);
                gizmoLines[i, j] = position[i, j];
                gizmoChecked[i, j] = false;
            }
        }

        // Gizmo drawing stays off until this is set.
        initialize = true;
        return this.position;
    }

    /// <summary>
    /// 좌표를 넣으면 해당 사각 칸의 (X, Y) 값의 범위를 리턴함.
    /// 범위를 벗어나면 (-1, -1)을 반환한다.
    /// </summary>
    /// <param name="_position"></param>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    public void GetPoint(Vector3 _position, out int _x, out int _y)
    {
        // _x is the column and _y the row. Both are -1 when outside. Bounds are strict, so points
        // on the outer border are outside.
        if (IsContain(_position) == false)
        {
            _x = -1;
            _y = -1;
            return;
        }

        // The formulas below measure from the middle of the grid, derived from left and top.
        convertPosition.Set(_position.x - (left + width * 0.5f),
            _position.y - (top - height * 0.5f), 0);

        // Same grid as above. Point (0.2, 0.7) gives x = 1.7 → 1 and y = -0.3 → 0. Point (0.2,
        // -0.7) gives y = -1.7 → -1, which Abs turns into row 1. The cast truncates toward zero
        // before Abs.
        _x = (int)((convertPosition.x + width * 0.5f) / tileWith);
        _y = (int)((convertPosition.y - height * 0.5f) / tileHeigth);

        _x = Mathf.Abs(_x);
        _y = Mathf.Abs(_y);

        // Catches an index equal to the count at the far border.
        if (_y >= row || _x >= column)
        {
            _x = -1;
            _y = -1;
        }
        else
        {
            // Each hit toggles the mark, so two hits on one cell clear it.
            gizmoChecked[_y, _x] = !gizmoChecked[_y, _x];
        }
    }

    /// <summary>
    /// 좌표를 넣으면 해당 사각 칸의 열에 대한 값의 범위를 리턴함.
    /// 범위를 벗어나면 -1을 반환한다.
    /// </summary>
    /// <param name="_position"></param>
    /// <param name="_x"></param>
    public void GetColumn(Vector3 _position, out int _x)
    {
        if (IsContainColumn(_position) == false)
        {
            _x = -1;
            return;
        }

        // Same column formula as GetPoint, with y ignored.
        convertPosition.Set(_position.x - (left + width * 0.5f), 0, 0);

        _x = (int)((convertPosition.x + width * 0.5f) / tileWith);

        _x = Mathf.Abs(_x);

        if (_x >= column)
        {
            _x = -1;
        }        
    }

    /// <summary>
    /// 현제 전체 칸의 범위에 있으면 true 없으면 false 를 리턴함.
    /// </summary>
    /// <param name="_position"></param>
    /// <returns></returns>
    public bool IsContain(Vector3 _position)
    {
        // Strict on all four sides.
        if (left < _position.x && top > _position.y && left + width > _position.x && top - height < _position.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 현제 전체 칸의 열 범위에 있으면 true 없으면 false 를 리턴함.
    /// </summary>
    /// <param name="_position"></param>
    /// <returns></returns>
    public bool IsContainColumn(Vector3 _position)
    {
        if(left < _position.x && left + width > _position.x)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 활성화 된 것을 비활성화 함.
    /// </summary>
    public void Deative()
    {
        // Only the cell centres are dropped. Gizmo arrays and initialize are left as they are.
        position = null;
    }

    /// <summary>
    /// 내부에서 사용된다.
    /// </summary>
    private void CalcEdge()
    {
        // Turns the anchor point into the left and top edges. Example: BOTTOM_RIGHT at (x,y) gives
        // left x - width and top y + height.
        left = centerPosition.x;
        top = centerPosition.y;

        switch(anchor)
        {
            case ANCHOR_METHOD.UPPER_LEFT:
                {
                    left = left;
                    top = top;
                }
                break;
            case ANCHOR_METHOD.UPPER_CENTER:
                {
                    left += width * -0.5f;
                    top = top;
                }
                break;
            case ANCHOR_METHOD.UPPER_RIGHT:
                {
                    left += width * -1.0f;
                    top = top;
                }
                break;
            case ANCHOR_METHOD.MIDDLE_LEFT:
                {
                    left = left;
                    top += height * 0.5f;
                }
                break;
            case ANCHOR_METHOD.MIDDLE_CENTER:
                {
                    left += width * -0.5f;
                    top += height * 0.5f;
                }
                break;
            case ANCHOR_METHOD.MIDDLE_RIGHT:
                {
                    left += width * -1.0f;
                    top += height * 0.5f;
                }
                break;
            case ANCHOR_METHOD.BOTTOM_LEFT:
                {
                    left = left;
                    top += height * 1.0f;
                }
                break;
            case ANCHOR_METHOD.BOTTOM_CENTER:
                {
                    left += width * -0.5f;
                    top += height * 1.0f;
                }
                break;
            case ANCHOR_METHOD.BOTTOM_RIGHT:
                {
                    left += width * -1.0f;
                    top += height * 1.0f;
                }
                break;
        }
    }

    /// <summary>
    /// 디버깅용.
    /// </summary>
    public void OnDrawGizmos()
    {
        // Nothing to draw before Active has run.
        if (initialize == false)
        {
            return;
        }

        Gizmos.color = Color.blue;

        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                Vector3 a = new Vector3(gizmoLines[i, j].x - width * 0.5f / column, gizmoLines[i, j].y + height * 0.5f / row, gizmoLines[i, j].z);
                Vector3 b = new Vector3(gizmoLines[i, j].x + width * 0.5f / column, gizmoLines[i, j].y + height * 0.5f / row, gizmoLines[i, j].z);
                Vector3 c = new Vector3(gizmoLines[i, j].x + width * 0.5f / column, gizmoLines[i, j].y - height * 0.5f / row, gizmoLines[i, j].z);
                Vector3 d = new Vector3(gizmoLines[i, j].x - width * 0.5f / column, gizmoLines[i, j].y - height * 0.5f / row, gizmoLines[i, j].z);

                Gizmos.DrawLine(a, b);
                Gizmos.DrawLine(b, c);
                Gizmos.DrawLine(c, d);
                Gizmos.DrawLine(d, a);

                // Cells marked by GetPoint get a cross.
                if (gizmoChecked[i, j])
                {
                    Gizmos.DrawLine(a, c);
                    Gizmos.DrawLine(b, d);
                }
            }
        }
    }
}
