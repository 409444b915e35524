using UnityEngine;
/// <summary>
/// Shrinks the attached UI to 0.88 when the visible world area is exactly twice as wide as it is
/// high.
/// </summary>
public class IpaidProportion : MonoBehaviour
{
    float width;
    float height;
    void Start()
    {
        SetBasicValues();
       
    }

    void SetBasicValues()
    {
        //计算屏幕范围
        Vector3 corner = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(Camera.main.transform.position.z))); //right top
        float cameraMinX = Camera.main.transform.position.x - (corner.x - Camera.main.transform.position.x);  //min X
        float cameraMaxX = corner.x;  //max X
        float cameraMaxY = corner.y; //max Y
        float cameraMinY = Camera.main.transform.position.y - (corner.y - Camera.main.transform.position.y); //min Y

        width = cameraMaxX - cameraMinX;
        height = cameraMaxY - cameraMinY;

        //设置文本的Sale
        var aspectRatio = width / height;
        // Approximately, since the camera maths leaves a rounding error on a 2:1 screen.
        if (Mathf.Approximately(aspectRatio, 2))
        {
            Vector3 vector = new Vector3(0.88f, 0.88f, 0.88f);

            gameObject.GetComponent<RectTransform>().localScale = vector;
        }
    }
}
