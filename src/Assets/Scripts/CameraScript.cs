/*
 * Every frame after updates, copies the main camera's position onto captureCam with x and y
 * snapped toward zero to a grid of 1/pixelSize world units, keeping captureCam's own z. The
 * whole-unit part and the fractional part are handled separately so both signs round toward zero.
 */
using Unity.Mathematics;
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    private Camera mainCam;
    public Camera captureCam;

    private float offsetX, offsetY;
    private int pixelSize;
    // Start is called before the first frame update
    void Start()
    {
        mainCam = Camera.main;
    }
    private void LateUpdate()
    {
        // Integer division, so a 720-pixel-high view gives pixelSize 18 and a step of 1/18 unit.
        pixelSize = mainCam.pixelHeight / 40;

        offsetX = mainCam.transform.position.x % 1;
        // With pixelSize 18, x = 2.37 gives 0.37·18 = 6.66, floored to 6, so 0.333 plus 2 is
        // 2.333; x = −2.37 ceils −6.66 to −6, giving −2.333.
        if (offsetX >=0)
            offsetX = (math.floor(offsetX * pixelSize)) / pixelSize;
        else
            offsetX = (math.ceil(offsetX * pixelSize)) / pixelSize;
        if (mainCam.transform.position.x >= 0)
            offsetX += (math.floor(mainCam.transform.position.x));
        else
            offsetX += (math.ceil(mainCam.transform.position.x));



        offsetY = mainCam.transform.position.y % 1;
        if (offsetY >= 0)
            offsetY = (math.floor(offsetY * pixelSize)) / pixelSize;
        else
            offsetY = (math.ceil(offsetY * pixelSize)) / pixelSize;

        if (mainCam.transform.position.y >= 0)
            offsetY += (math.floor(mainCam.transform.position.y));
        else
            offsetY += (math.ceil(mainCam.transform.position.y));


        // Keeps captureCam's z so only the snapped x and y change.
        captureCam.transform.position = new Vector3(offsetX, offsetY, captureCam.transform.position.z);
    }
}
