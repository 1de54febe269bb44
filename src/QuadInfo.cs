/*
 * Plain data holder for four corner points and a color.
 */
using UnityEngine;

public class QuadInfo
{
    public Vector3[] point = new Vector3[4];

    public Color color;
}
