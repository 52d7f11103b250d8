/*
 * Builds a horizontal row of bullet sprites from a prefab and shows ammo by switching each slot
 * between a full sprite name and a matching empty-frame name. InitBulletHUD must run first: it
 * creates the slots and sets their spacing. The other methods address slots by index and clamp
 * indices that are too large to the last slot. Adding a bullet also spawns a particle effect on
 * its slot.
 */
using System;
using UnityEngine;

public class BaseBulletManager : MonoBehaviour
{
	private const string BULLET_FRAME_SUFFIX = "_frame";
	
	public GameObject bulletPrefab;
	public string bulletSpriteName;
	
	private string emptyBulletSpriteName;
	/// <summary>
	/// Starts empty, so OnDestroy and the loops do nothing before InitBulletHUD runs.
	/// </summary>
	private UISprite[] bulletArr = new UISprite[0];
	private float bulletDistance = 15.0f;
	private float minBulletDistance = 6.0f;
	private int maxNormalBulletCount = 17;
	private static Vector3 DEFAULT_BULLET_SIZE_FOR_BULLET_ITEM = new Vector3(9, 27, 1);
	private static Vector3 RIFLE_BULLET_SIZE_FOR_BULLET_ITEM = new Vector3(7, 30, 1);
	
	public void OnDestroy()
	{
		for (int i = 0; i < bulletArr.Length;++i)
		{
			UISprite bullet = bulletArr[i];
			if (bullet)
			{
				Destroy(bullet.gameObject);				
			}
		}
		bulletArr = null;
		bulletPrefab = null;
	}
	
	public void Update()
	{
	}
	
	public void InitBulletHUD(int bulletNumber)
	{
		bulletArr = new UISprite[bulletNumber];
		
		float ofsX = 0.0f;
		
		// Above 17 bullets the row keeps the width of 17 slots (17 × 15 = 255) and spreads the
		// bullets over it, never closer than 6. For example, 30 bullets sit 8.5 apart, and 43 or
		// more use 6. The narrowed spacing stays in the field for later calls.
		if (bulletNumber > maxNormalBulletCount)
		{
			float totalBulletsDistance = maxNormalBulletCount * bulletDistance;
			
			bulletDistance = Mathf.Max(totalBulletsDistance / bulletNumber, minBulletDistance);
		}
		
		for(int i = 0; i < bulletNumber; ++i)
		{
			GameObject bulletObj = Instantiate(bulletPrefab) as GameObject;
			bulletObj.transform.parent = this.gameObject.transform;
			bulletObj.transform.localPosition = new Vector3(ofsX, 0.0f,0.0f);
			
			bulletArr[i] = bulletObj.GetComponent<UISprite>();
			InitBulletImage(i);
			SetBulletImage(i, false);
			
			ofsX += bulletDistance;
		}
	}
	
	public void InitBulletImage(int index)
	{
		UISprite bullet = bulletArr[index];
		if (string.IsNullOrEmpty(bulletSpriteName) == false)
		{
			bullet.spriteName = bulletSpriteName;
		}
		
		// The name actually on the sprite is read back, so the prefab's own sprite is kept when
		// bulletSpriteName is empty. The empty name is that name plus _frame.
		bulletSpriteName = bullet.spriteName;
		emptyBulletSpriteName = bulletSpriteName + BULLET_FRAME_SUFFIX;
		
		bullet.MakePixelPerfect();
		
        string[] props = bulletSpriteName.Split('_');
        // For a three-part name like a_b_c, the empty sprite becomes a_b_frame. The bullet is then
        // rescaled by the weapon slug, which replaces the size MakePixelPerfect set.
        if(props.Length==3)
        {
            emptyBulletSpriteName = props[0] + '_' + props[1] + BULLET_FRAME_SUFFIX;
			
			string bulletSlug = DuelContext.instance.myData.Weapon.Slug;
			// Scale down the bullet a little if the player is using shotgun or rifle
			bullet.cachedTransform.localScale = (bulletSlug.EndsWith("rifle") || bulletSlug.EndsWith("scope")) ? RIFLE_BULLET_SIZE_FOR_BULLET_ITEM : DEFAULT_BULLET_SIZE_FOR_BULLET_ITEM;
        }		
	}
	
	public void SetBulletImage(int index, bool empty)
	{
		// Indices past the end map to the last slot: index 9 with 6 bullets updates slot 5.
		UISprite bullet = bulletArr[Mathf.Min(index, bulletArr.Length - 1)];
		if (empty)
		{
			bullet.spriteName = emptyBulletSpriteName;
		}
		else
		{
			bullet.spriteName = bulletSpriteName;
		}
	}
	
	public void PlayBulletAdditionEffect(int index)
	{
		// It's a safe thing to do because the UISprite always has a child as the effect itself.
		GameObject spFx = Instantiate(Resources.Load("Duel/Toon Bang 03 PS")) as GameObject;
		// The effect is attached to the same clamped slot that SetBulletImage updates.
		spFx.transform.parent = bulletArr[Mathf.Min(index, bulletArr.Length - 1)].transform;
		spFx.transform.localPosition = Vector3.zero;
		spFx.transform.position = bulletArr[Mathf.Min(index, bulletArr.Length - 1)].transform.position;
		
		// And this for the particle child as well
		for (int t = 0; t < spFx.transform.childCount; t++)
		{
			spFx.transform.GetChild(t).localPosition = Vector3.zero;
		}
	}
	
	public void AddOneBullet(int bulletIndex)
	{
		SetBulletImage(bulletIndex, false);
		PlayBulletAdditionEffect(bulletIndex);
	}

	public void RemoveOneBullet(int bulletIndex)
	{
		SetBulletImage(bulletIndex, true);
	}
	
	public void AddAllBullets()
	{
		for (int i = 0; i < bulletArr.Length; ++i)
		{
			SetBulletImage(i, false);
		}
	}
	
	public void RemoveBullets(int num)
	{
		// Empties slots from the right end: removing 2 of 6 marks slots 5 and 4. A num larger than
		// the count stops at slot 0.
		for (int i = bulletArr.Length - 1; i >= 0 && num > 0; --i, --num)
		{
			SetBulletImage(i, true);
		}
	}

	public void ForceSetBulletNumber(int num)
	{
		for (int i = 0; i < bulletArr.Length; ++i)
		{
			// Slots below num are full and the rest empty: num 3 with 5 slots gives full, full,
			// full, empty, empty.
			SetBulletImage(i, i >= num);
		}
	}
	
	public Vector3 GetFirstBulletPos()
	{
		return bulletArr[0].transform.position;
	}
}
