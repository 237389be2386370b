// Stand-in for the minimap asset, which is not rebuilt: it only holds the transform the map follows.
using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;
}
