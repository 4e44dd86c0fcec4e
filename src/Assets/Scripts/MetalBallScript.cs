using UnityEngine;

/// <summary>
/// Moves toward trackPoint at a fixed speed in units per second, independent of frame rate. The
/// animator speed is applied again every frame, so changes made in the inspector take effect while
/// running.
/// </summary>
public class MetalBallScript : MonoBehaviour
{
    [SerializeField] private Transform trackPoint;
    [SerializeField] private float speed;
    [SerializeField] private float speedAnimation;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Animator>().speed = speedAnimation;

        transform.position = Vector3.MoveTowards(transform.position, trackPoint.position, speed * Time.deltaTime);
    }
}
