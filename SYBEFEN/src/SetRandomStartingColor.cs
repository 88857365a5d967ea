/*
 * Colours a RawImage from a palette set in the inspector. SetColor wraps any index into the
 * palette and stores the pick in chosenColor for the circle switcher to read. SetRandomColor picks
 * randomly with a slight tint or by index, depending on randomType.
 */
#pragma warning disable 649
using UnityEngine;
using UnityEngine.UI;

public class SetRandomStartingColor : MonoBehaviour
{
    [SerializeField]
	Color[] colors;
    public Color chosenColor;

    RawImage image;

    [SerializeField]
	RandomType randomType;

	public enum RandomType
    {
        Rand,
        Incremental
    }

    void Awake()
    {
        image = GetComponent<RawImage>();
    }

    public void SetColor(int index)
    {
        // Wraps the index, so for example 7 with 5 colours gives colors[2]. A negative index or an
        // empty palette would fail here.
        chosenColor = colors[index % colors.Length];
        image.color = chosenColor;
    }

    public void SetRandomColor(int lastColor)
    {
		if (colors == null)
		{
			return;
		}

		if (colors.Length == 0)
		{
			return;
		}

		// This path sets only the image colour; chosenColor keeps its last value.
		switch (randomType)
        {
            case RandomType.Rand:
				int rnd = UnityEngine.Random.Range(0, colors.Length);
                if (rnd != -1)
                {
                    // Green is always raised by 0.05–0.07, while red and blue shift by up to
                    // ±0.05.
                    image.color = colors[rnd] + new Color(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(0.05f, 0.07f), UnityEngine.Random.Range(-0.05f, 0.05f));
                }
                break;

            case RandomType.Incremental:
                image.color = colors[lastColor % colors.Length];
                break;
        }
    }
}
