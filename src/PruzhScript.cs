/*
 * Pushes each body that collides with this object upward and to one side, flags the contact to the
 * animator, and changes the bounciness of a physics material that it holds a reference to while
 * the contact lasts.
 */
using UnityEngine;

public class PruzhScript : MonoBehaviour
{
    public Animator animator;
    public PhysicsMaterial2D pruzh;
    public bool leftPool=false;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>(); 
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // leftPool only flips the sign of the horizontal push.
        if (leftPool)
        {
            collision.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-6000f, 3000f));
        }
        else
        {
            collision.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(6000f, 3000f));
        }
        
        // Bodies lighter than 30 get zero bounciness until exit sets it back to 4.1.
        if (collision.gameObject.GetComponent<Rigidbody2D>().mass<30f)
            { pruzh.bounciness = 0f; }
        animator.SetBool("col", true);
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        pruzh.bounciness = 4.1f;
        animator.SetBool("col",false);
    }
}
