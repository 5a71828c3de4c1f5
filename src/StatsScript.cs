using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;
using TouchScript.Hit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shows a fighter's stats panel on long press and restores the fighters on release. The tag of the
/// object this script sits on decides which panel opens.
/// </summary>
public class StatsScript : MonoBehaviour
{

    public GameObject player;
    public GameObject enemy;

    private OrgeScript os;
    private PlayerScript ps;

    public GameObject playerStats;
    public GameObject enemyStats;

    public Text playerStatsText;
    public Text enemyStatsText;

    void Start()
    {
        ps = player.GetComponent<PlayerScript>();
        os = enemy.GetComponent<OrgeScript>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnEnable()
    {
        // Both fighters stay hidden until the first release, because only releaseHandler turns
        // them back on.
        player.SetActive(false); // hides player and enemy at the beginning
        enemy.SetActive(false);
        GetComponent<LongPressGesture>().LongPressed += LongPressHandler; // called when long pressing player or enemy
        GetComponent<ReleaseGesture>().Released += releaseHandler; // called when the long press is released
    }

    void LongPressHandler(object sender, System.EventArgs e) // opens the player/enemy stats where they are long pressed
    {
        // Objects tagged neither Player nor Enemy open nothing on a long press.
        if (this.tag == "Player")
        {
            playerStats.SetActive(true);

        }
        else if (this.tag == "Enemy")
        {
            enemyStats.SetActive(true);
        }

    }
    /// <summary>
    /// Release does not check which fighter was pressed, so both panels close and both fighters
    /// show.
    /// </summary>
    void releaseHandler(object sender, System.EventArgs e) // player, enemy, and playerStats and enemyStats are all reset
    {
        player.SetActive(true);
        enemy.SetActive(true);
        playerStats.SetActive(false);
        enemyStats.SetActive(false);
    }
    private void OnDisable() // unsubscribes from the gestures when this component is disabled
    {
        GetComponent<LongPressGesture>().LongPressed -= LongPressHandler;
        GetComponent<ReleaseGesture>().Released -= releaseHandler;
    }
}
