using UnityEngine;

public class DrawNet : MonoBehaviour
{
    private LineRenderer _renderer;
    public Transform start_position;
    public Transform end_position;
    // Use this for initialization
    void Start()
    {
        _renderer = GetComponent<LineRenderer>();
        _renderer.sortingLayerName = "spider";
        _renderer.sortingOrder = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so the line follows both transforms as they move.
        _renderer.SetPosition(0, start_position.position);
        _renderer.SetPosition(1, end_position.position);
    }
}
