/*
 * Starts the bonus game by showing the shared BigBonusForm instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCollectGame : MonoBehaviour {

	public void StartGame () {
        BigBonusForm.instance.ShowBigBonus();
    }
}
