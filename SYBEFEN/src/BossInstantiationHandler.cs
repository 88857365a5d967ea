/*
 * Recreates the boss each time this object is enabled and destroys it when disabled. It remembers
 * the animation that was playing, so the new instance resumes it, or plays Default the first time.
 * Each new instance is handed to the parent BossScreen.
 */
using UnityEngine;

public class BossInstantiationHandler : MonoBehaviour 
{
    public BossAnimation boss;
    private BossAnimation bossInstance;
    string anim = string.Empty;
    private bool isBlackened;
    private BossScreen bossScreen;
    void Awake()
    {
        bossScreen = transform.parent.GetComponent<BossScreen>();
    }

    void OnDisable()
    {
        if (bossInstance != null)
        {
            anim = bossInstance.currentAnimation;
            Destroy(bossInstance.gameObject);
        }
    }

    void OnEnable () 
	{
        bossInstance = Instantiate(boss, transform, false);
        bossInstance.OnInstantiated();
        if(anim != string.Empty)
        {
            bossInstance.SetAnimation(anim);
        }
        else
        {
            bossInstance.SetAnimation("Default");
        }
        bossScreen.SetBossReference(bossInstance.gameObject);
	}
}
