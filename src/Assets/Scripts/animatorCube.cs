using UnityEngine;

public class animatorCube : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        transform.Rotate(0f, 0f, 0.25f);
    }
}
