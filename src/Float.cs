/*
 * Bobs the object up and down around the height it had at Start, with a random phase for each
 * instance so that copies move out of step.
 */
using System;
using UnityEngine;

[Serializable]
public class Float : MonoBehaviour
{
    public float height;

    public float speed;

    public float Phase;

    public float originalPosition;

    public Float()
    {
        height = 0.2f;
        speed = 5;
    }

    public virtual void Start()
    {
        Phase = UnityEngine.Random.value;
        originalPosition = this.transform.position.y;
    }

    public virtual void Update()
    {
        Vector3 position = this.transform.position;
        // Sine runs from -1 to 1, so with height 0.2 the y value swings 0.1 above and below the
        // base height.
        position.y = originalPosition + Mathf.Sin((Time.time + Phase) * speed) * height / 2;
        this.transform.position = position;
    }

    public virtual void Main()
    {
    }
}
