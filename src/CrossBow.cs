using System.Collections;
using UnityEngine;

/// <summary>
/// Turns toward a target and shoots copies of its arrow template along its facing.
/// </summary>
public class CrossBow : MonoBehaviour
{
    public GameObject _arrow;
    public float _speedArrow = 10;
    private bool _isLoading;

    public void rota(Transform target)
    {
        transform.right = target.position - transform.position;
    }

    /// <summary>
    /// Shoots one arrow after delay; calls are ignored until reload has passed after that shot.
    /// </summary>
    public void callShot(float delay, float reload)
    {
        if (_isLoading)
        {
            return;
        }
        _isLoading = true;
        StartCoroutine(_shot(delay, reload));
    }

    IEnumerator _shot(float delay, float reload)
    {
        yield return new WaitForSeconds(delay);
        GameObject arrow = Instantiate(_arrow, transform.position, Quaternion.identity);
        arrow.transform.right = transform.right;
        arrow.GetComponent<Rigidbody>().velocity = transform.right * _speedArrow;
        yield return new WaitForSeconds(reload);
        _isLoading = false;
    }
}
