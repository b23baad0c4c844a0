/*
 * Pooled scene object that plays a fly-over tween and drops a timed row of explosions, then clears
 * them, returns itself and triggers BattleScene's resurrection. Show must run first: it moves the
 * fighter to the camera's x, restarts the tween, and sets the bomb count, damage and timings that
 * Update consumes. Update waits out StartBombTime and then spawns one bomb each time the cooldown
 * runs out. When no bombs are left, the next expiry ends the sequence.
 */
using UnityEngine;

public class ResurrectionFighter : SceneObject {

    public UITweener FighterUITweener;

    public Transform BombRoot;

    public int BombCount;

    int BombLeft;

    float BombCooldown;
    float BombCooldownTime;

    float BombDamage;

    float StartBombTime;

    GameObjectPool pool;

    public void Init(GameObjectPool _pool)
    {
        pool = _pool;
    }
	
	// Update is called once per frame
	protected override void Update () {
        base.Update();
	    // The early return still lets base.Update run during the delay.
	    if (StartBombTime > 0)
	    {
            StartBombTime -= Time.deltaTime;
            return;
        }

	    BombCooldown -= Time.deltaTime;
	    // Show sets the cooldown to 0, so the first bomb spawns on the first frame after the
	    // delay.
	    if (BombCooldown < 0)
	    {
	        // Finishing happens one cooldown after the last bomb; each child explosion is
	        // destroyed before the fighter itself.
	        if (BombLeft <= 0)
	        {
	            for (int i = 0; i < BombRoot.childCount ; i++)
	            {
	                BombRoot.GetChild(i).GetComponent<DamageBody>().OnMyDestroy();
	            }
                MyDestroy();
	            BattleScene.Instance.Rseurrection();
	            return;
	        }
            GameObject BombObj = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionBaozhaFilePath);
            BombRoot.AttachChild(BombObj.transform, false);
            // x runs from -4 toward +4 as BombLeft falls. With BombCount 4, BombLeft 4 gives
            // 4-2*3.5 = -3 and BombLeft 1 gives 3; a count of 0 never reaches here.
            BombObj.transform.localPosition = new Vector3( 4 - (8 / (float) BombCount) * (BombLeft-0.5f), Random.Range(-1.7f , 0.3f) ,0);

	        DamageBody damageBody = BombObj.GetComponent<DamageBody>();
            damageBody.attackType = 12;
	        damageBody.hitSound = AudioManager.Big_BoomFilePath;
	        // Each bomb deals ±10% of BombDamage.
	        damageBody.damage = BombDamage * Random.Range(0.9f , 1.1f);
	        damageBody.damageRange = new Vector2(2, 1);
            damageBody.Init(PoolManager.Instance._resourcePool[PoolManager.ResurrectionBaozhaFilePath]);
            damageBody.OnAttack(null);

	        BombLeft--;
	        BombCooldown = BombCooldownTime;

            CameraManager.Instance.ShakeScreen(0 ,0.2f , 0.87f , 5 , true);

	    }
    }

    public void Show(int _BombCount , float _StartBombTime , float _BombCooldownTime , float _BombDamage)
    {
        Vector3 pos = this.transform.localPosition;
        pos.x = CameraManager.Instance.transform.localPosition.x;
        this.transform.localPosition = pos;
        
        FighterUITweener.gameObject.SetActive(true);

        FighterUITweener.ResetToBeginning();
        FighterUITweener.enabled = true;
        // Clearing first keeps repeated Show calls from stacking hide handlers.
        FighterUITweener.onFinished.Clear();
        FighterUITweener.AddOnFinished(() => FighterUITweener.gameObject.SetActive(false));

        BombCount = _BombCount;
        BombLeft = _BombCount;
        BombDamage = _BombDamage;

        BombCooldown = 0;
        BombCooldownTime = _BombCooldownTime;

        StartBombTime = _StartBombTime;
    }

    /// <summary>
    /// Returns to the pool given to Init, or destroys the object when Init was never called.
    /// </summary>
    public void MyDestroy()
    {
        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
