/*
 * Draws an HP bar by scaling sprite transforms against the background width. LoadData sets maximum
 * and granted extra HP; when there is extra, the extra segment flashes before the bar goes to full
 * width and tracking starts. Update then compares currentHp, which the owner writes each frame,
 * with the last seen value. It plays the damage or recovery effect, and timed Invoke calls settle
 * the bar afterwards.
 */
using UnityEngine;

public class HpBarController : HNViewController
{
    //const values
    private const float dangerousHp = 20;
    private const float extraFlashDelay = 1;
    private const float extraFlashRate = 0.25f;

    private float totalHp = 500;
    private string damangeAnimFirstSprite = string.Empty;

	//The UILabel above HP BAR
	public UILabel hpLabel;

	//The background HP BAR base sprite of the HP BAR
	public Transform bgTrans;

	//The recover effect when Hp grows
	public Transform recoverTrans;
	public UISprite recoverSprite;

	//The damage effect when Hp decreases
	public Transform damageTrans;
	public UISprite damageSprite;
	public UISpriteAnimation damageSpriteAnim;
	private float damageAnimLength;

	//The Hp Bar itself
	public Transform baseTrans;

	//The Extra health (if has)
	public Transform extraTrans;
	public UISprite extraSprite;

	//The cute animation if Hp is under the [dangerousHp] value
	public Transform dangerousTrans;
	public UISprite dangerousSprite;

	//Inner use.
	private float lastHp;
	public float currentHp;
	private float extraHp;

	private float barWidth;

    private bool inited;
    private int flashExtraCounter;

    /// <summary>
    /// Parses the label text back to an integer, so the label must hold digits only.
    /// </summary>
    public int CurrentDisplayingHpLabelNumber
    {
        get
        {
            return int.Parse(hpLabel.text);
        }
        set
        {
            hpLabel.text = value.ToString();
        }
    }

	public override void Awake()
	{
        recoverSprite.enabled = false;
        damageSprite.enabled = false;
        damageSpriteAnim.enabled = false;
        extraSprite.enabled = false;
        dangerousSprite.enabled = false;

		// Every width is a fraction of the background's x scale, which is read once here.
		barWidth = bgTrans.localScale.x;
        damangeAnimFirstSprite = damageSprite.spriteName;
        // Delay in seconds before the damage overlay is hidden; at 32 frames per second it is 0.5.
        damageAnimLength = 16f / damageSpriteAnim.framesPerSecond;
	}

	public void LoadData(float totalHp, float extraHp)
	{
        this.totalHp = totalHp;
        this.extraHp = extraHp;

        // Starting at full HP gives Update no difference to react to.
        currentHp = lastHp = totalHp;
        CurrentDisplayingHpLabelNumber = (int)Mathf.Ceil(currentHp);

        if (extraHp > 0)
        {
            // Example: barWidth 200, totalHp 500 and extraHp 100 give a 160-wide base and a
            // 41.5-wide extra segment covering the rest.
            baseTrans.localScale = new Vector3(barWidth * (totalHp - extraHp) / totalHp, baseTrans.localScale.y, baseTrans.localScale.z);
            extraTrans.localScale = new Vector3(barWidth - baseTrans.localScale.x + 1.5f, extraTrans.localScale.y, extraTrans.localScale.z);

            // First toggle after 1 s, then every 0.25 s. Four toggles show the segment on and off
            // twice, and inited stays false until then.
            InvokeRepeating("ToggleExtraSprite", extraFlashDelay, extraFlashRate);
            flashExtraCounter = 4;
            inited = false;
        }
        else
        {
            baseTrans.localScale = new Vector3(barWidth, baseTrans.localScale.y, baseTrans.localScale.z);
            inited = true;
        }
	}

	public void Update()
	{
		// lastHp isn't advanced while not inited, so any change during the flash is handled as a
		// single step afterwards.
		if(!inited)
			return;

		float dHp = currentHp - lastHp;
		if(dHp == 0) return;
		// The label rounds up, so 12.3 HP displays 13.
		CurrentDisplayingHpLabelNumber = (int)Mathf.Ceil(currentHp);

		//Toggle the animation according to the HP change.
		if(dHp > 0)
		{
			RecoverHp();
		}
		else
		{
			ReduceHp();
		}
		lastHp = currentHp;
	}

	private void ReduceHp()
	{
		// The damage overlay keeps the old width while the base shrinks to the new one. The lost
		// slice shows the animation until OnDamageAnimFinished narrows the overlay.
		damageTrans.localScale = new Vector3(baseTrans.localScale.x, damageTrans.localScale.y, damageTrans.localScale.z);

        damageSpriteAnim.Reset();
        damageSprite.enabled = true;
		damageSpriteAnim.enabled = true;
		damageSprite.spriteName = damangeAnimFirstSprite;
		Invoke("OnDamageAnimFinished", damageAnimLength);

		baseTrans.localScale = new Vector3(barWidth * currentHp / totalHp, baseTrans.localScale.y, baseTrans.localScale.z);

		// At 20 HP or less, the danger sprite covers the remaining bar.
		if(currentHp <= dangerousHp)
		{
			dangerousTrans.localScale = new Vector3(baseTrans.localScale.x, dangerousTrans.localScale.y, dangerousTrans.localScale.z);
			if(!dangerousSprite.enabled)
			{
                dangerousSprite.enabled = true;
			}
		}
	}

	private void RecoverHp()
	{
		// The recover overlay takes the new width at once, and the base catches up when
		// OnRecoverAnimFinished runs 3 s later.
		recoverTrans.localScale = new Vector3(barWidth * currentHp / totalHp , recoverTrans.localScale.y, recoverTrans.localScale.z);

        recoverSprite.enabled = true;
		Invoke("OnRecoverAnimFinished", 3f);

		// Rising above the danger threshold hides the danger sprite.
		if(currentHp > dangerousHp && dangerousSprite.enabled)
		{
            dangerousSprite.enabled = false;
		}
	}

	private void OnDamageAnimFinished()
	{
		damageTrans.localScale = new Vector3(baseTrans.localScale.x, damageTrans.localScale.y, damageTrans.localScale.z);
        damageSprite.enabled = false;
		damageSpriteAnim.enabled = false;
	}

	private void OnRecoverAnimFinished()
	{
		baseTrans.localScale = new Vector3(barWidth * currentHp / totalHp, baseTrans.localScale.y, baseTrans.localScale.z);
        recoverSprite.enabled = false;
	}

    private void ToggleExtraSprite()
    {
        extraSprite.enabled = !extraSprite.enabled;
        flashExtraCounter -= 1;

        // After the fourth toggle the repetition stops, the base takes the full width and Update
        // begins tracking HP.
        if (flashExtraCounter == 0)
        {
            CancelInvoke("ToggleExtraSprite");
            //when flash done, init hpbar
            baseTrans.localScale = new Vector3(barWidth, baseTrans.localScale.y, baseTrans.localScale.z);
            this.inited = true;
        }
    }
}
