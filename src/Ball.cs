using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Ball : MonoBehaviour
{
    Rigidbody2D rig;
    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        // Trail state is fixed at spawn. Balls already in flight keep theirs when speed-up
        // changes.
        if (ShootShop.Instance && ShootShop.Instance.speedUp)
        {
            GetComponent<TrailRenderer>().enabled = true; //加速=true，尾迹开启
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Turns the up axis along the velocity.
        transform.up = rig.velocity; //小球的方向朝向速度方向
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Balls touching "Down" are removed.
        if (coll.transform.tag == "Down")
        {
            Destroy(this.gameObject);
        }
    }
}
