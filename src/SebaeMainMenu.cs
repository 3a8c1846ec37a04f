/*
 * After a random wait of 1 to 5 seconds, turns the first child, headTr, to a random yaw within
 * plus or minus randTalkTurn degrees, then draws a new wait.
 */
using System;
using UnityEngine;

public class SebaeMainMenu : MonoBehaviour
{
    public float randTalkTurn;
    /// <summary>
    /// Until the first Reroll, the first turn waits for whatever value this field was given.
    /// </summary>
    public float timeUntilTurn;
    float timeSinceTurn;

    void Reroll()
    {
        timeSinceTurn = 0f;
        timeUntilTurn = UnityEngine.Random.Range(1f, 5f);
    }

    void Update()
    {
        timeSinceTurn += Time.deltaTime;

        if (timeSinceTurn >= timeUntilTurn)
        {
            Transform headTr = transform.GetChild(0);
            float temp = UnityEngine.Random.Range(-randTalkTurn, randTalkTurn);
            Vector3 tempV = headTr.localEulerAngles;
            // The yaw is set rather than added, so turns never build up beyond the range.
            tempV.y = temp;
            headTr.localEulerAngles = tempV;

            Reroll();
        }
    }
}
