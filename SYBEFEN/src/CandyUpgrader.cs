/*
 * Shows candy progress. UpdateCandy picks the next threshold above the amount and shows the empty
 * bag texture below lvl0 and the full one from lvl0. It also turns on one more big bag for each of
 * lvl1 to lvl4 that the amount reaches. Awake stores the component in a static instance field.
 */
using UnityEngine;
using UnityEngine.UI;

public class CandyUpgrader : MonoBehaviour
{

    public static CandyUpgrader instance;
    public int lvl0 = 20;
    public int lvl1 = 100;
    public int lvl2 = 500;
    public int lvl3 = 1000;
    public int lvl4 = 5000;

	[SerializeField]
	private Text candyCountLabel;

	[SerializeField]
	private Texture candyBag_full;
	[SerializeField]
	private Texture candyBag_empty;

	[SerializeField]
	private RawImage candyBag;

    [SerializeField]
    private GameObject Bigbag1;
    [SerializeField]
    private GameObject Bigbag2;
    [SerializeField]
    private GameObject Bigbag3;
    [SerializeField]
    private GameObject Bigbag4;

    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
    }

	public void UpdateCandy(int candyAmount)
    {
        int target = 0;
        string extraString = "/";
        if (candyAmount >= lvl0) {
            target = lvl1;
			candyBag.texture = candyBag_full;
		}
        else {
            target = lvl0;
			candyBag.texture = candyBag_empty;
		}

        if (candyAmount >= lvl1) {
            target = lvl2;
            Bigbag1.SetActive(true);
        }
        if (candyAmount >= lvl2) {
            target = lvl3;
            Bigbag2.SetActive(true);
        }
        if (candyAmount >= lvl3) {
            target = lvl4;
            Bigbag3.SetActive(true);
        }
        if (candyAmount >= lvl4) {
            extraString = string.Empty;
            Bigbag4.SetActive(true);
        }
		// Zero shows no text, and from lvl4 up the label shows only the count. Otherwise it reads
		// count/target: with the default levels, 150 passes lvl1 only, so the label reads 150/500.
		if (candyAmount == 0) {
			candyCountLabel.text = string.Empty;
		} else if (extraString.Length == 0) {
			candyCountLabel.text = string.Empty + candyAmount;
		} else {
			candyCountLabel.text = string.Empty + candyAmount + extraString + target;
		}

    }

}
