/*
 * Hides its object on any 2D collision, freeing it for pool reuse.
 */
using UnityEngine;

public class MissileCols : MonoBehaviour {
    private void OnCollisionEnter2D(Collision2D col)
    {       
        gameObject.SetActive(false);
    }
}
