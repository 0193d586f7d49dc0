/*
 * A component that holds only a choice between a point and an area.
 */
using UnityEngine;

public class Anchor : MonoBehaviour {

    public AnchorType anchorType;

    public enum AnchorType
    {
        Point, Area
    }
}
