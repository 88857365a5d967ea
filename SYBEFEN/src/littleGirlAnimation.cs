/*
 * The intro girl's Spriter animations. It plays them as BasicAnimationHandler does; SetUpAnimation
 * is its OnInstantiated, run once whichever comes first: the intro calling it or the girl's Start
 * (a later run skips the intro and only calls SetAnimation).
 */
public class littleGirlAnimation : BasicAnimationHandler
{
    private bool isSetUp;

    void Start()
    {
        SetUpAnimation();
    }

    public void SetUpAnimation()
    {
        if (isSetUp)
        {
            return;
        }

        OnInstantiated();
        isSetUp = true;
    }
}
