/*
 * Places this particle object once at start at the logo's position, offset by +2 x and -4 y, with
 * z fixed at -130.
 */
using UnityEngine;

public class ParticleEffectPosition : MonoBehaviour
{
    [SerializeField]
    GameObject gameLogo;

    // Use this for initialization
    void Start()
    {
        transform.position = gameLogo.GetComponent<RectTransform>().transform.position;
        transform.position = new Vector3(transform.position.x + 2, transform.position.y - 4, -130);
    }
}
