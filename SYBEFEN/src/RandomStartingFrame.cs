/*
 * Shows one texture from a set, chosen at random or by index, and resizes the image to the
 * texture's native size.
 */
#pragma warning disable 649
using UnityEngine;
using UnityEngine.UI;

public class RandomStartingFrame : MonoBehaviour
{
	[SerializeField] RawImage img;
	[SerializeField] Texture[] frame;
	int rnd;

	[SerializeField] bool canBeEmpty = true;

	public void RandomizeFrame()
	{
		if (canBeEmpty)
		{
			// With canBeEmpty, the range is one wider and 0 means no frame. For example, with 3
			// frames each outcome 0–3 has a 1 in 4 chance, and values 1–3 map to frame[0–2].
			rnd = Random.Range(0, frame.Length + 1);
		}
		else
		{
			rnd = Random.Range(0, frame.Length);
		}

		if (rnd == 0 && canBeEmpty)
		{
			img.enabled = false;
		}
		else
		{
			if (canBeEmpty)
			{
				img.enabled = true;
				img.texture = frame[(rnd - 1)];
			}
			else
			{
				img.texture = frame[(rnd)];
			}
		}


		img.SetNativeSize();
	}

	public void SetFrame(int index)
	{
		// -1 hides the whole object. Other values must be valid indices into frame.
		if (index == -1)
		{
			img.gameObject.SetActive(false);
		}
		else
		{
			img.gameObject.SetActive(true);
			img.enabled = true;
			img.texture = frame[index];
		}

		img.SetNativeSize();
	}
}
