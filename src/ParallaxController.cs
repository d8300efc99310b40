/*
 * Scrolls a background layer at a fraction of the camera's x movement. When the camera passes the
 * layer, it shifts the start position by two lengths so the layer repeats endlessly.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ParallaxController : MonoBehaviour
{

    [SerializeField]
    private float length;
    [FormerlySerializedAs("startpos")] [SerializeField]
    private float startPos;
    public GameObject cam;
    public float parallaxEffect;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float temp = cam.transform.position.x * (1-parallaxEffect);
        float effectiveDist = cam.transform.position.x * parallaxEffect;

        transform.position = new Vector3(startPos + effectiveDist, transform.position.y, transform.position.z);

        // With length 20, startPos 0, parallaxEffect 0.5 and camera x 41, temp is 20.5, which is
        // above 20, so startPos becomes 40.
        if(temp > startPos + length){
            startPos = startPos + 2 * length;
        } else if(temp < startPos - length){
            startPos = startPos - 2 * length;
        }
    }
}
