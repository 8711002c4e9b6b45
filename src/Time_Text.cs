/*
 * Lines up a three-piece background bar and a fill gauge from the Front piece on every frame, and
 * shows the player's remaining time. The layout runs every frame; the gauge and text update only
 * if a GameObject named Player was found at start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Time_Text : MonoBehaviour
{
    [Header("BackGround Bar")]
    RectTransform BackGroundBar;
    [SerializeField] private RectTransform Front;
    [SerializeField] private RectTransform Middle;
    [SerializeField] private RectTransform Back;

    [Header(""), Header("Time Gauge Bar")]
    [SerializeField] private RectTransform Gauge;
    Image GaugeImage;
    [SerializeField] private TextMeshProUGUI Text;

    private GameObject Player;

    private void Start()
    {
        Player = GameObject.Find("Player");

        BackGroundBar = Middle.parent.GetComponent<RectTransform>();
        GaugeImage = Gauge.GetComponent<Image>();
    }

    void Update()
    {
        // Middle is centred just right of Front, and Back follows Middle. Example: Front at x 0
        // with width 20 and Middle with width 100 give Middle x 60 and Back x 120.
        Middle.anchoredPosition = new Vector2(Front.anchoredPosition.x + (Middle.sizeDelta.x + Front.sizeDelta.x) * 0.5f, Front.anchoredPosition.y);

        Back.anchoredPosition = new Vector2(Front.anchoredPosition.x+ Middle.sizeDelta.x +Front.sizeDelta.x, Front.anchoredPosition.y);
      
        // The gauge is offset by the background bar's own position, since BackGroundBar is
        // Middle's parent.
        Gauge.anchoredPosition = new Vector2(Front.anchoredPosition.x + BackGroundBar.anchoredPosition.x + ((Front.sizeDelta.x + Gauge.sizeDelta.x) * 0.5f),BackGroundBar.anchoredPosition.y + Front.anchoredPosition.y);

        if (Player != null)
        {
            UIUpdate();
        }

    }
    private void UIUpdate()
    {
        float time = Player.GetComponent<PlayerTimer>().time;
        float Maxtime = Player.GetComponent<PlayerTimer>().Player_time;

        // With 30 seconds left of 60, the gauge fills to 0.5.
        GaugeImage.fillAmount = time / Maxtime;


        Text.text = time.ToString("F2");

    }
}
