/*
 * Shows the sum of all stored level scores in dollars, e.g. scores of 300 and 150 show $450; with
 * no scores the text is left unchanged.
 */
using UnityEngine;

public class MoneyCalculator : MonoBehaviour
{
	TextMesh moneyText;
    // Start is called before the first frame update
    void Start()
    {
        moneyText = GetComponent<TextMesh>();
        if(LevelSuccess.levelScores.Count > 0){
        	int total = 0;

        	foreach(int score in LevelSuccess.levelScores.Values){
        		total += score;
        	}

        	moneyText.text = "$" + total.ToString();

        }
    }
}
