/*
 * Destroys the combo label's own object when destroyMe is called.
 */
using UnityEngine;

public class destroy_comboText : MonoBehaviour
{
    void destroyMe()
    {
        Destroy(gameObject);
    }
}
