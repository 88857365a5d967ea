/*
 * On every bump or hit-check event, grows a pooled coloured circle over the background. When the
 * circle is full size, the camera's background takes its colour and the circle goes back to the
 * pool, so each beat leaves the screen in a new colour. The instance field is set in Awake so
 * others can ask for the five-circle burst.
 */
#pragma warning disable 649
using System;
using SYBEFEN.Core;
using DG.Tweening;
using UnityEngine;

public class BackgroundColorSwitcher : MonoBehaviour
{
    public static BackgroundColorSwitcher instance;
    public Camera camera;
    public GameObject circle;

    /// <summary>
    /// Grows by 1 to 4 each circle, since Random.Range with ints excludes 5. So the colour always
    /// changes when the circle's palette has more than four entries.
    /// </summary>
    private int LastcolorIndex;

    ObjectPool<GameObject> colorCircles;

    private void Awake()
    {
        instance = this;
        ValranorBehaviour.OnBump += ValranorBehaviour_OnBump;
        ValranorBehaviour.OnHitCheck += ValranorBehaviour_OnHitCheck;

        colorCircles = new ObjectPool<GameObject>(() =>
        {
            GameObject go = Instantiate(circle, this.transform, false);
            // Each pooled circle sorts on its own canvas in the "BG" layer.
            go.GetComponent<Canvas>().overrideSorting = true;
            go.GetComponent<Canvas>().sortingLayerName = "BG";
            return go;
        });
    }

    private void ValranorBehaviour_OnHitCheck(int value)
    {
        NewCircle();      
    }

    void OnDestroy()
    {
        // The events are static, so they must be unhooked or they would keep calling a destroyed
        // switcher.
        ValranorBehaviour.OnBump -= ValranorBehaviour_OnBump;
        ValranorBehaviour.OnHitCheck -= ValranorBehaviour_OnHitCheck;
    }

    private void ValranorBehaviour_OnBump(int value)
    {
        NewCircle();
    }

    public void NewCircle()
    {
        LastcolorIndex += UnityEngine.Random.Range(1, 5);

        GameObject go = colorCircles.GetObject();

        go.SetActive(true);
        go.transform.localScale = Vector2.zero;

        go.GetComponent<SetRandomStartingColor>().SetColor(LastcolorIndex);
        go.transform.DOScale(1, 0.5f).OnComplete(delegate
        {
            // The background is switched only after the circle covers the screen, which hides the
            // swap.
            camera.backgroundColor = go.GetComponent<SetRandomStartingColor>().chosenColor;
            RecycleCircle(go);
        });
    }

    public void RecycleCircle(GameObject colorCircle)
    {
        colorCircle.gameObject.SetActive(false);
        colorCircles.ReturnObject(colorCircle);
    }

    public void LastBeatCircles()
    {
        // Five circles 0.05 s apart. Invoke finds NewCircle by its name string, so renaming that
        // method breaks this.
        Invoke("NewCircle", 0); 
        Invoke("NewCircle", 0.05f);
        Invoke("NewCircle", 0.1f);
        Invoke("NewCircle", 0.15f);
        Invoke("NewCircle", 0.2f);
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
