/*
 * Rocket that flies either along a quadratic Bezier curve from startPoint through middlePoint to
 * finishPoint, or, as a Bazooka4 rocket, in a straight line by a fixed step each frame. Hitting
 * the Left or Right wall destroys it silently. The first hit on any other wall stops it, removes
 * the sight and detonates its explosion.
 */
using UnityEngine;

public class BazookaBullet : BaseBullet
{
    public Vector3 startPoint;
    public Vector3 finishPoint;
    public Vector3 middlePoint;
    public BaseExplosion explosion;
    bool isSpashing;
    bool isExploded;
    public bool isBazooka4Bullet;
    public GameObject sight;
    public GameObject effect;
    float curTime = 0.01f;
    float x;
    float y;
    void Start()
    {
        isExploded = false;
        x = 0;
        y = 0;
    }

    public void GetSpeed()
    {
        // The per-frame step is one fifteenth of the path, so the rocket covers it in 15 Update
        // frames whatever the frame time.
        speed = (finishPoint - startPoint)/15;
        transform.LookAt(finishPoint);
        transform.Rotate(new Vector3(90, -90, 0));
    }

    protected override void Update()
    {
        if (!isSpashing && Time.timeScale != 0)
        {

            if (isBazooka4Bullet == false)
            {
                if (x != 0f && y != 0f)
                {
                    transform.position = new Vector3(x, y, transform.position.z);
                    curTime += Time.deltaTime;
                    // curTime grows by the frame time and then by 2%, so the rocket speeds up
                    // along the curve: 0.01 plus 0.016 gives 0.026, and times 1.02 that is
                    // 0.02652.
                    curTime *=1.02f;
                }                 
                // With curTime 0.5, start x 0, middle x -50 and finish x -100, x = 0.25·0 +
                // 0.5·(-50) + 0.25·(-100) = -50.
                x = (1 - curTime) * (1 - curTime) * startPoint.x + 2 * curTime * (1 - curTime) * middlePoint.x + curTime * curTime * finishPoint.x;
                y = (1 - curTime) * (1 - curTime) * startPoint.y + 2 * curTime * (1 - curTime) * middlePoint.y + curTime * curTime * finishPoint.y;

                transform.LookAt(new Vector3(x, y, transform.position.z));
                transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x - 90, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));

            }
            else
            {
                transform.position += speed;      
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Wall" && isExploded == false)
        {
            if (other.name == "Left" || other.name == "Right")
            {
                Destroy(gameObject);
                return;
            }
            isExploded = true;
            Splash();
        }
    }

    void Splash()
    {
        if (sight != null)
        {
            Destroy(sight);
        }
        isSpashing = true;
        explosion.gameObject.SetActive(true);
        explosion.Explode(damage, false);
    }
}
