/*
 * Shows the localized text for num_local in this object's UILabel whenever it is enabled.
 */
using UnityEngine;

public class csLocal : MonoBehaviour
{
    public int num_local;

    void OnEnable()
    {
        LocalActive();
    }

    public void LocalActive()
    {
        this.gameObject.GetComponent<UILabel>().text = Master.Use.GetLocal(num_local);
    }
}
