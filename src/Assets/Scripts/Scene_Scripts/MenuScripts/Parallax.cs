/*
 * Makes three background pieces follow a target at scaled speeds, and moves any piece that drifts
 * over two widths from the target by three widths so the row keeps covering the view.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{

    [SerializeField]
    private GameObject[] background;

    [SerializeField]
    private Transform target;

    [SerializeField]
    private float speedX, speedY;

    [SerializeField]
    private float offsetY;

    private float[] position = new float[3];

    void Start()
    {
        position[0] = -21.33f;
        position[1] = 0f;
        position[2] = 21.33f;
    }

    void Update()
    {

        for (int i = 0; i < 3; i++)
        {
            if (target.position.x - background[i].transform.position.x > 42.66f)
            {
                // 63.99 is three times the 21.33 spacing, so a piece based at -21.33 wraps to
                // 42.66.
                position[i] += 63.99f;
            }
            if (target.position.x - background[i].transform.position.x < -42.66f)
            {
                position[i] -= 63.99f;
            }
            background[i].transform.position = new Vector3(position[i] + target.position.x * speedX, offsetY + target.position.y * speedY);
         
        }
    }
}
