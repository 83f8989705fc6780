using MissionDetail;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission selection script is managing all data and StateFull behaviour.
/// this is main mission selection screen  
/// </summary>
public class MissionSelection : MonoBehaviour
{
    /// <summary>
    /// Dailog box for showing mission selection
    /// </summary>
    [Header("...............Detail BOX............")]
    [SerializeField]
    GameObject parentDailog;
    /// <summary>
    /// title of the mission
    /// </summary>
    [SerializeField]
    Text titleText;
    /// <summary>
    /// detail of the mission
    /// </summary>
    [SerializeField]
    Text detailText;
    /// <summary>
    /// mission no
    /// </summary>
    [SerializeField]
    Text missionNoText;
    /// <summary>
    /// get cahs by completing this mission
    /// </summary>
    [SerializeField]
    Text cashText;
    /// <summary>
    /// game xp
    /// </summary>
    [SerializeField]
    Text xpText;
    /// <summary>
    /// enemy killed
    /// </summary>
    [SerializeField]
    Text enemyText;
    /// <summary>
    /// gun type which needs to use in this mission
    /// </summary>
    [SerializeField]
    Text gunText;
    /// <summary>
    /// time to complete the mission
    /// </summary>
    [SerializeField]
    Text timeText;
    /// <summary>
    /// play button in this scene 
    /// </summary>
    [SerializeField]
    Button playButton;
    /// <summary>
    /// lock button in this scene 
    /// </summary>
    [SerializeField]
    Button lockButton;

    //--------  default function -----------------
    /// <summary>
    /// Hide the daily box we selected the outside the panel.
    /// </summary>
    public void HideDailogBox()
    {
        // Closing an already hidden dialog does nothing.
        if (parentDailog.activeInHierarchy == true)
        {
            parentDailog.SetActive(false);
        }
    }

    //-------- UI management function -----------------
    /// <summary>
    /// show the detail about mission selectiom panel we are passing mission model as a reference here.
    /// </summary>
    /// <param name="mission"></param>
    public void ShowDetail(Mission mission)
    {
        titleText.text = mission.Title;
        detailText.text = mission.Detail;
        // The "00" format pads single digits, so mission 7 shows as "07".
        missionNoText.text = mission.No.ToString("00");
        cashText.text = mission.Cash.ToString();
        xpText.text = mission.Xp.ToString();
        enemyText.text = mission.Enemy.ToString();
        gunText.text = mission.Gun.ToString();

        // Time is read as seconds and shown as mm:ss, so 125 shows as 02:05. Minutes is only the
        // part within the hour, so whole hours do not appear.
        System.TimeSpan t = System.TimeSpan.FromSeconds(mission.Time);
        timeText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

        // Play and lock are set from the same flag, so exactly one of them is visible.
        playButton.gameObject.SetActive(mission.IsUnLocked);
        lockButton.gameObject.SetActive(!mission.IsUnLocked);
        // The panel is shown only after every field is filled, so it never appears with the
        // previous mission's values.
        parentDailog.SetActive(true);

        //send mission to global data script 
        Generic.Instance.gameData.SelectedMission = mission;
    }
}
