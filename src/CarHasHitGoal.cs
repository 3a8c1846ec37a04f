using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarHasHitGoal : MonoBehaviour
{
    public bool hasHitGoal;
    /// <summary>
    /// Sets the flag at once, without the one-second wait.
    /// </summary>
    public void StartCountDown(){
        hasHitGoal=true;
    }
    /// <summary>
    /// Sets hasHitGoal one second after being started as a coroutine.
    /// </summary>
    IEnumerator CountDown()
    {
        //This will wait for 1 second before it does something
        yield return new WaitForSeconds(1f);
        hasHitGoal=true;
        yield return null;
    }

}
