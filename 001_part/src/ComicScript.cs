/*
 * Plays the defeat comic. Open instantiates the prefab and hands it the duel scene.
 * PlayDeathAnimation, run as a coroutine, waits for Start, flies the panels in one by one and
 * moves rendering from camera to camera through SetupCamera. Each camera renders into the panel
 * with the same index, which is cartooned once it lands. From the fourth step on, the sequence
 * paces itself on the player's camWinning clip, and holdLastMessage lets a dynamite death hold
 * back the last panel. Close destroys the comic and restores the main camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComicScript : MonoBehaviour
{
    /// <summary>
    /// Child n of this object shows what RenderCameras[n] renders, so both lists must keep the same
    /// order.
    /// </summary>
    public GameObject ComicPanels;
    public List<Camera> RenderCameras;
    /// <summary>
    /// Set by Open and cleared in OnDestroy, so at most one comic is tracked at a time.
    /// </summary>
    public static ComicScript instance;
    public DuelScene duelScene;
    /// <summary>
    /// Becomes true at the end of Start, and PlayDeathAnimation polls it, so the coroutine can be
    /// started right after Open, before Start has run.
    /// </summary>
    private bool started ;

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    void SetRenderersActive(bool active)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = active;
        }
    }

    void Start()
    {
        SetRenderersActive(false);
        foreach (Camera c in RenderCameras)
        {
            // Matches each camera to its render texture, e.g. 512 by 256 gives an aspect of 2.0.
            // Each camera stays off until SetupCamera turns it on.
            c.aspect = (float)c.targetTexture.width / c.targetTexture.height;
            c.enabled = false;
        }
        for (int i = 0; i < 4; i++)
        {
            SetComicCartoonValue(i, 0);
        }
        started = true;
        duelScene.opponent.HideHPBar();
        // A lasso-marked opponent is killed here. SetupCamera then skips the scare face for it,
        // and step 3 adds the lasso death.
        if (duelScene.opponent.lassoMark) duelScene.opponent.OnDie();
    }

    #region Cartoonify
    /// <summary>
    /// Passes the texture size for the shader's texel math, plus the cartoon strength.
    /// </summary>
    void SetComicCartoonValue(int comic, float cartoon)
    {
        ComicPanels.transform.GetChild(comic).renderer.material.SetFloat("_TexResX", RenderCameras[comic].targetTexture.width);
        ComicPanels.transform.GetChild(comic).renderer.material.SetFloat("_TexResY", RenderCameras[comic].targetTexture.height);
        ComicPanels.transform.GetChild(comic).renderer.material.SetFloat("_Cartoon", cartoon);
    }

    IEnumerator CartoonifyPanel(int panel)
    {
        // Steps the strength through 0, 0.2, 0.4, 0.6 and 0.8 about 0.03 s apart, so the last
        // value set is 0.8.
        for (int i = 0; i < 5; i++)
        {
            SetComicCartoonValue(panel, i / 5.0f);
            yield return new WaitForSeconds(0.03f);
        }
        yield break;
    }
    #endregion

    public IEnumerator PlayDeathAnimation()
    {
        // Cleared first so that a hold left from an earlier run cannot block. Only
        // PlayDynamiteDeath sets it again.
        holdLastMessage = false;
        while (!started)
        {
            yield return new WaitForSeconds(0.1f);
        }
        GameObject DamageLabel = GameObject.Find("DamageLabel(Clone)");
        if (DamageLabel != null)
            DamageLabel.SetActive(false);
        SetupCamera(0);
        yield return new WaitForSeconds(0.1f);
        // Bullet holes and the opponent's particle objects are hidden so they do not show in the
        // panel renders.
        foreach (Renderer r in duelScene.opponent.GetComponentsInChildren<Renderer>())
        {
            if (r.gameObject.name == "bulletHolePrefab")
                r.enabled = false;
        }
        foreach (ParticleSystem p in duelScene.opponent.GetComponentsInChildren<ParticleSystem>())
        {
            p.gameObject.SetActive(false);
        }
        SetRenderersActive(true);
        // Camera.main only finds an enabled camera, so the camera is stored here for Close. If
        // none is found, Close leaves the cameras alone.
        if (Camera.main != null)
        {
            MainCamera = Camera.main;
            MainCamera.enabled = false;
        }
        ComicPanels.animation.Play("FlyIn_1");
        yield return new WaitForSeconds(ComicPanels.animation["FlyIn_1"].length);
        SetupCamera(1);
        StartCoroutine(CartoonifyPanel(0));
        yield return new WaitForSeconds(0.1f);
        ComicPanels.animation.Play("FlyIn_2");
        yield return new WaitForSeconds(ComicPanels.animation["FlyIn_2"].length);
        SetupCamera(2);
        StartCoroutine(CartoonifyPanel(1));
        yield return new WaitForSeconds(0.1f);
        ComicPanels.animation.Play("FlyIn_3");
        // The extra 0.3 s matches the duration passed to the weapon's comic shoot animation in
        // SetupCamera(2).
        yield return new WaitForSeconds(ComicPanels.animation["FlyIn_3"].length + 0.3f);
        SetupCamera(3);
        StartCoroutine(CartoonifyPanel(2));
        if (duelScene is TutorialDuelScene)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ENGAGE, LogSystem.TUTORIAL_SUBSTAGE.COMIC_KILL, LogSystem.TUTORIAL_ACTION.BEGIN);
        }
        yield return new WaitForSeconds(0.1f);
        ComicPanels.animation.Play("FlyIn_4");
        yield return new WaitForSeconds(ComicPanels.animation["FlyIn_4"].length);
        // Waits until camWinning, started by SetupCamera(3), reaches (length - 0.1) / 2.2, e.g.
        // 2.0 s of a 4.5 s clip. It also keeps waiting while a dynamite death holds the last
        // message.
        while (duelScene.player.animation["camWinning"].time < (duelScene.player.animation["camWinning"].length - 0.1f) / 2.2f || holdLastMessage)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.1f);
        if (!(duelScene is TutorialDuelScene))
        {
            ComicPanels.animation.Play("FlyIn_5");
            yield return new WaitForSeconds(ComicPanels.animation["FlyIn_5"].length);
        }
        // This second gate sits at (length - 0.1) / 1.1, which is 4.0 s for a 4.5 s clip. A
        // dynamite death freezes the clip at 0.9 of its length, and that passes both gates for
        // clips up to 10 s long.
        while (duelScene.player.animation["camWinning"].time < (duelScene.player.animation["camWinning"].length - 0.1f) / 1.1f)
        {
            yield return new WaitForSeconds(0.1f);
        }
        StartCoroutine(CartoonifyPanel(3));
        // With four cameras, index 4 only switches off camera 3.
        SetupCamera(4);
        yield return new WaitForSeconds(1.5f);
        if (duelScene is TutorialDuelScene)
        {
            (duelScene as TutorialDuelScene).ShowStoryComic();
            yield return new WaitForSeconds(0.5f);
            Close();
        }
    }

    /// <summary>
    /// Turns off the previous panel's camera, then turns on camera i and poses it for that panel.
    /// While the opponent has no lasso mark, every call restarts the scare face.
    /// </summary>
    protected void SetupCamera(int i)
    {
        if (!duelScene.opponent.lassoMark)
        {
            duelScene.opponent.avatarAnim.Play(new string[] { "Duel_ScareFace" });
        }
        if (i > 0)
            RenderCameras[i - 1].enabled = false;

        if (i < RenderCameras.Count)
        {
            RenderCameras[i].enabled = true;

            if (i == 0)
            {
                // Gives a close-up of the opponent: the camera is parented at a fixed local
                // offset. When g_Eye_L exists, it is then slid to the eye's x and aimed at it.
                RenderCameras[0].transform.parent = duelScene.opponent.transform;
                RenderCameras[0].transform.localPosition = new Vector3(0.3f, 6.0f, 3.5f);
                RenderCameras[0].transform.eulerAngles = new Vector3(0, 0, 20);
                GameObject eye = GameObject.Find("g_Eye_L");
                if (eye != null)
                {
                    RenderCameras[0].transform.position = new Vector3(eye.transform.position.x, RenderCameras[0].transform.position.y, RenderCameras[0].transform.position.z);
                    RenderCameras[0].transform.LookAt(eye.transform);
                }
                RenderCameras[0].fieldOfView = 35;
            }
            if (i == 1)
            {
                // Uses the same framing as panel 0, but set farther back with a wider view.
                RenderCameras[1].transform.parent = duelScene.opponent.transform;
                RenderCameras[1].transform.localPosition = new Vector3(0.5f, 5, 6.5f);
                RenderCameras[1].transform.eulerAngles = new Vector3(350, 0, 350);
                GameObject eye = GameObject.Find("g_Eye_L");
                if (eye != null)
                {
                    RenderCameras[1].transform.position = new Vector3(eye.transform.position.x, RenderCameras[1].transform.position.y, RenderCameras[1].transform.position.z);
                    RenderCameras[1].transform.LookAt(eye.transform);
                }
                RenderCameras[1].fieldOfView = 50;

            }
            if (i == 2)
            {
                if (duelScene.opponent.dynamiteMark)
                {
                    // The opponent's dynamite is replaced with a new one made from the player's
                    // secondary item. It is kept in di for step 3.
                    di = duelScene.opponent.item as DynamiteItem;
                    if (di != null)
                    {
                        Destroy(di.gameObject);
                    }
                    di = ItemUtils.Create(DuelContext.instance.mySecondaryItem, true) as DynamiteItem;
                    di.Begin();
                    Vector3 centerOfDynamite = di.GetComponentInChildren<Renderer>().bounds.center;
                    RenderCameras[2].transform.eulerAngles = new Vector3(0, 90, 0);
                    // Backs the camera off along world -x by 1.7 times the larger of the
                    // dynamite's z and y bounds, e.g. a size of 0.5 gives 0.85 units. The camera
                    // then looks at the center and rolls 45 degrees.
                    RenderCameras[2].transform.position = centerOfDynamite + (Vector3.left * 1.7f * Mathf.Max(di.GetComponentInChildren<Renderer>().bounds.size.z, di.GetComponentInChildren<Renderer>().bounds.size.y));
                    RenderCameras[2].transform.LookAt(centerOfDynamite);
                    RenderCameras[2].transform.Rotate(new Vector3(0,0,-45));
                    Vector3 originalDynamiteCameraPosition = RenderCameras[2].transform.position;
                    // Moves the camera 0.2 right and forward, then tweens it back over 0.5 s, so
                    // it slides into its final pose.
                    RenderCameras[2].transform.position += Vector3.right * 0.2f + Vector3.forward * 0.2f;
                    
                    iTween.MoveTo(RenderCameras[2].gameObject, iTween.Hash("position", originalDynamiteCameraPosition, "time", 0.5f, "easeType", iTween.EaseType.linear));
                }
                else
                {
                    duelScene.player.weapon.gameObject.SetActive(true);
                    duelScene.player.weapon.PlayComicShootAnimation(ComicPanels.animation["FlyIn_3"].length + 0.3f);
                    RenderCameras[2].transform.parent = duelScene.player.weapon.comicCameraTransform;
                    // Applies the gun-specific camera prefab's local pose relative to the weapon,
                    // then unparents the prefab so it keeps that world pose.
                    GameObject weaponCameraTransform = Instantiate(Resources.Load("DuelWeapon/" + duelScene.player.weapon.gunType + "ComicCameraTransform")) as GameObject;
                    Vector3 posTemp = weaponCameraTransform.transform.localPosition;
                    Quaternion rotTemp = weaponCameraTransform.transform.localRotation;
                    weaponCameraTransform.transform.parent = duelScene.player.weapon.gameObject.transform;
                    weaponCameraTransform.transform.localPosition = posTemp;
                    weaponCameraTransform.transform.localRotation = rotTemp;
                    weaponCameraTransform.transform.parent = null;
                    RenderCameras[2].transform.parent = weaponCameraTransform.transform;
                    RenderCameras[2].transform.localPosition = Vector3.zero;
                    RenderCameras[2].transform.localRotation = Quaternion.identity;
                }
                RenderCameras[2].fieldOfView = 35;
            }
            if (i == 3)
            {
                if (duelScene.opponent.dynamiteMark)
                {
                    Destroy(di.gameObject);
                }
                // Hides the weapon and starts the win animation and camWinning. The later waits in
                // PlayDeathAnimation depend on camWinning playing from here.
                duelScene.player.weapon.gameObject.SetActive(false);
                duelScene.LoadAndPlayWinAnimation();
                duelScene.player.animation.Play("camWinning");
                if (duelScene.opponent.lassoMark)
                {
                    Invoke("PlayLassoDeath", 1.0f);
                }
                if (duelScene.opponent.dynamiteMark)
                {
                    StartCoroutine(PlayDynamiteDeath());
                }
                // Panel 3 looks out from the player's origin with the player camera's field of
                // view. The zero eulerAngles are a world rotation.
                RenderCameras[3].transform.parent = duelScene.player.transform;
                RenderCameras[3].transform.localPosition = Vector3.zero;
                RenderCameras[3].transform.eulerAngles = Vector3.zero;
                RenderCameras[3].fieldOfView = duelScene.player.camera.fieldOfView;

            }
        }
    }


    void PlayLassoDeath()
    {
        duelScene.opponent.avatarAnim.Play(new string[] { "Duel_LassoDeath" });
        duelScene.opponent.avatarAnim.animation["Duel_LassoDeath"].speed = 0.5f;
    }

    /// <summary>
    /// While this is true, PlayDeathAnimation holds back the last panels. PlayDynamiteDeath keeps
    /// it true for its whole run.
    /// </summary>
    bool holdLastMessage = false;
    DynamiteItem di;
    IEnumerator PlayDynamiteDeath()
    {
        // Freezes the death clip at speed 0, jumps camWinning to 0.9 of its length and freezes it,
        // so the throw plays over a still frame.
        holdLastMessage = true;
        duelScene.opponent.avatarAnim.Play(new string[] { "Duel_DynamiteDeath" });
        duelScene.opponent.avatarAnim["Duel_DynamiteDeath"].speed = 0.0f;
        duelScene.player.animation["camWinning"].speed = 0.0f;
        duelScene.player.animation["camWinning"].time = duelScene.player.animation["camWinning"].length * 0.9f;
        // Uses the opponent's own dynamite and creates one only when there is none.
        DynamiteItem di = duelScene.opponent.item as DynamiteItem;
        if (di == null)
        {
            di = ItemUtils.Create(DuelContext.instance.mySecondaryItem, true) as DynamiteItem;
            di.Begin();
        }
        StartCoroutine(di.ThrowToOpp());
        yield return new WaitForSeconds(0.15f);
        duelScene.opponent.avatarAnim["Duel_DynamiteDeath"].speed = 1.0f;
        yield return new WaitForSeconds(0.5f);
        // Half a second after the death clip resumes, the explosion particles are paused, freezing
        // the blast.
        if (di.oppoParticleInstance != null)
        {
            if (di.oppoParticleInstance.particleSystem != null)
            {
                di.fireToOppParticle.particleSystem.Pause();
            }
            foreach (ParticleSystem ps in di.oppoParticleInstance.GetComponentsInChildren<ParticleSystem>())
            {
                ps.Pause();
            }
        }
        // Holds for a quarter of the death clip minus 1.5 s, e.g. 0.5 s for an 8 s clip, then
        // releases the last panel.
        yield return new WaitForSeconds(duelScene.opponent.avatarAnim.animation["Duel_DynamiteDeath"].length/4.0f - 1.5f);
        holdLastMessage = false;
    }

    public void Close()
    {
        // Destroy takes effect at the end of the frame, so the main camera is still re-enabled
        // below. OnDestroy then clears instance.
        Destroy(gameObject);
        if (MainCamera != null)
        {
            MainCamera.enabled = true;
        }
    }

    public static ComicScript Open(DuelScene duelScene)
    {
        if (instance != null)instance.Close();
        GameObject go = Instantiate(Resources.Load("DeathComic")) as GameObject;
        instance = go.GetComponent<ComicScript>();
        // Set right after Instantiate and before Start runs on a later frame, because Start reads
        // duelScene.
        instance.duelScene = duelScene;
        return instance;
    }

    /// <summary>
    /// The main camera turned off during the comic, restored by Close.
    /// </summary>
    Camera MainCamera;
}
