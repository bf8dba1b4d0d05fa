/*
 * Four empty methods; calling any of them, for example by SendMessage, does nothing.
 */
using UnityEngine;

public class csTestTarget : MonoBehaviour
{
    void AttackHit()
    {
       
    }

    void SendNoise()
    {

    }

    void DeActiveTarget()
    {

    }

    void ActiveTarget()
    {

    }
}
