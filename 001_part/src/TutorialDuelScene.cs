/*
 * Runs the scripted tutorial duel on top of DuelScene. Start builds the player, GUI and opponent,
 * begins the duel and applies the GUI for the current fixed tutorial step. TutorialUtils' fixed
 * step drives progress: the finger handlers, OpponentDied and the comic callbacks advance the step
 * and then call SetGuiForTutorial, which sets the opponent's HP, prompts, settings and logging for
 * that step. Between steps, coroutines play the opponent's death, re-entry and side-to-side
 * walking. EnabledInput and ShootingEnabled block player input around comics, and the player is
 * marked busy from Start until OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialDuelScene : DuelScene
{
  /// <summary>
  /// Bullet count forced onto the weapon at start when a reload is pending, and again at step 6.
  /// </summary>
  private const int RELOAD_1_BULLET_NUMBER = 2;
  private bool EnabledInput = true;

  private Transform bulletManagerTransform;

  public TutorialDuelScene()
    : base()
  {
  }

  public override IEnumerator Start()
  {
    if (LoadingProgress.instance != null)
    {
      Destroy(LoadingProgress.instance.gameObject);
    }

    // Stop theme before FTUE level 1
    SaloonAudioController.instance.Stop();

    CacheReferences();
    CreatePlayer();

    CreateGUI();

    CreateOpponent();
    opponent.MoveToFar();
    yield return null;
    yield return null;

    if (phase == BehaviourPhase.STARTING)
    {
      HNDebug.Log("[PracticeDuelScene Start] invoke Begin()");
      Begin();
    }
    // Cached because SetGuiForTutorial repositions the bullet manager from step 6 on.
    bulletManagerTransform = player.weapon.bulletManager.transform;

    SetGuiForTutorial();
    
    // Balanced by UnmarkBusy in OnDestroy.
    HNPlayerStateManager.MarkBusy();

    if (TutorialUtils.IsWaitingReload)
    {
      player.weapon.ForceSetBulletNumber(RELOAD_1_BULLET_NUMBER);
    } 
  }


  public override void OnLevelWillUnload()
  {
    UnregisterHandlers();
    Enable = false;
    if (player)
    {
      if (player.weapon)
      {
        player.weapon.End();
      }
      if (player.item)
      {
        player.item.End();
      }
    }
    SocketsManager.instance.UnregisterMessageHandler(this);

    // Unblocks only when this scene is still the scene manager's current scene.
    if (HNSceneManager.instance.currentScene == this)
    {
      HNSceneManager.instance.currentScene.Unblock(false);
    }
  }


  public override void OnDestroy()
  {
    base.OnDestroy();
    HNPlayerStateManager.UnmarkBusy();
    // Clears the duel context only when it belongs to a tutorial duel; other duel types are left
    // alone.
    if (DuelContext.instance != null && DuelContext.instance.duelType == DuelContext.DuelType.TUTORIAL)
    {
      DuelContext.Reset();
    }
  }

  public void OpponentDied()
  {
    // At step 11 the opponent's death ends the duel: shooting stops, the step advances and the win
    // comic plays. At earlier steps the opponent plays a death clip chosen by step (shotgun at 4,
    // rifle at 5, chest otherwise), and Aim2Stage brings them back.
    if (TutorialUtils.currentFixedStep == 11)
    {
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.RELOAD_ONE_BULLET_STEP, LogSystem.TUTORIAL_ACTION.START_BEGIN);
      player.ShootingEnabled = false;
      TutorialUtils.GoToNextFixedStep();

      StartCoroutine(PlayWinComic());
    }
    else
    {
      // Stops the side-walk loop that step 5 starts.
      StopCoroutine("GuyMovement");
      opponent.enabled = false;
      opponent.HideHPBar();
      opponent.avatarAnim.Stop();
      if (TutorialUtils.currentFixedStep == 4)
      {
        opponent.avatarAnim.CrossFade("Duel_Shotgundeath_");
      }
      else if (TutorialUtils.currentFixedStep == 5)
      {
        opponent.avatarAnim.CrossFade("Duel_Rifledeath_");
      }
      else
      {
        opponent.avatarAnim.CrossFade("Duel_ChestDie_");
      }
      StartCoroutine(Aim2Stage());
    }
  }

  IEnumerator PlayWinComic()
  {
    ComicScript comic = ComicScript.Open(this);
    opponent.MoveToOpponentDefault();
    opponent.animation.Stop();
    opponent.avatarAnim.Play(new string[] { "Duel_StandStill_" });
    // Holds the standing clip for 0.03 s so the opponent is posed before the death animation.
    yield return new WaitForSeconds(0.03f);
    opponent.avatarAnim.Stop();
    yield return StartCoroutine(comic.PlayDeathAnimation());
  }

  IEnumerator Aim2Stage()
  {
    yield return new WaitForSeconds(1.0f);
    iTween.MoveBy(opponent.gameObject, Vector3.down * 2, 1.0f);
    yield return new WaitForSeconds(1.0f);
    opponent.MoveToOpponentDefault();      
  // Step 4 shifts the opponent 5 units right (left times -5); every other step shifts them 5 units
  // left.
  if (TutorialUtils.currentFixedStep == 4)
    {
    opponent.transform.position += Vector3.left * -5;
    }
  else
    {
    opponent.transform.position += Vector3.left * 5;
    }
    opponent.avatarAnim.Stop();
    opponent.avatarAnim.Play(new string[] {"Duel_DebutLA"  });
    // Waits out the debut clip so the entrance finishes before the step advances.
    yield return new WaitForSeconds(opponent.avatarAnim.AnimationRef["Duel_DebutLA"].length);

    TutorialUtils.GoToNextFixedStep();
    SetGuiForTutorial();

    // Step 5, reached after this advance, is the moving-target stage.
    if (TutorialUtils.currentFixedStep == 5)
    {
      // Started by name so that StopCoroutine("GuyMovement") in OpponentDied can stop it.
      StartCoroutine("GuyMovement");
    }
    player.ShootingEnabled = true;
  }

  IEnumerator GuyMovement()
  {
    while (true)
    {
      opponent.avatarAnim.Stop();
      opponent.avatarAnim.CrossFade("Duel_SidewalkRight_");
      opponent.avatarAnim["Duel_SidewalkRight_"].speed = 0.9f;
      opponent.avatarAnim["Duel_SidewalkRight_"].wrapMode = WrapMode.Loop;
      // 5 / 0.03 is about 166.7, so each pass runs 167 steps of 0.03 s (about 5 s) at 0.09 units
      // each, roughly 15 units per direction; the loop repeats until stopped.
      for (int i = 0; i < 5f / 0.03f; ++i)
      {
        opponent.transform.position += Vector3.left * 0.1f * 0.9f;
        yield return new WaitForSeconds(0.03f);
      }

      opponent.avatarAnim.Stop();
      opponent.avatarAnim.CrossFade("Duel_SidewalkLeft_");
      opponent.avatarAnim["Duel_SidewalkLeft_"].speed = 0.9f;
      opponent.avatarAnim["Duel_SidewalkLeft_"].wrapMode = WrapMode.Loop;
      for (int i = 0; i < 5f / 0.03f; ++i)
      {
        opponent.transform.position -= Vector3.left * 0.1f * 0.9f;
        yield return new WaitForSeconds(0.03f);
      }
    }
  }

  public void SetGuiForTutorial()
  {
    switch (TutorialUtils.CurrentFixedStep)
    {
    case 2:
        gui.enabled = true;
        gui.camera.enabled = true;
        gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;
        gui.practiceSettings.Disable();
        player.AimingEnabled = false;
        break;
    case 3:
        // Each aiming step resets the opponent's HP to 101 before play resumes.
        opponent.currentHp = 101.0f;
        gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;

        if (gui.aimingPrompt)
        {
          gui.aimingPrompt.gameObject.SetActive(true);
        }

        gui.practiceSettings.EnableSettings();
        opponent.MoveToOpponentDefault();
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.AIMING,  LogSystem.TUTORIAL_ACTION.TAP_DETECTED);
        ((WeaponRevolver)player.weapon).ResetTutorialShotCounter();
        break;
      case 4:
        opponent.currentHp = 101.0f;
        gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;

        if (gui.aimingPrompt)
        {
          gui.aimingPrompt.gameObject.SetActive(true);
        }
        gui.practiceSettings.EnableSettings();
        ((WeaponRevolver)player.weapon).ResetTutorialShotCounter();
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.FIRST_SHOT,  LogSystem.TUTORIAL_ACTION.TAP_DETECTED);
        break;
      case 5:
        opponent.currentHp = 101.0f;
        gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;

        if (gui.aimingPrompt)
        {
          gui.aimingPrompt.gameObject.SetActive(true);
        }
        gui.practiceSettings.EnableSettings();
        ((WeaponRevolver)player.weapon).ResetTutorialShotCounter();
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.SHOTGUN_SHOOTING_STEP,LogSystem.TUTORIAL_ACTION.TAP_DETECTED);
        break;

      case 6:
        // The reload step gives the opponent 600 HP and loads the weapon with
        // RELOAD_1_BULLET_NUMBER bullets.
        opponent.currentHp = 600.0f;
      gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;

      if (gui.aimingPrompt)
      {
        gui.aimingPrompt.gameObject.SetActive(true);
      }
      gui.practiceSettings.Disable();

        player.weapon.ForceSetBulletNumber(RELOAD_1_BULLET_NUMBER);
        player.Pause();
        player.Resume();
        opponent.ShowHPBar();
        ((WeaponRevolver)player.weapon).ResetTutorialShotCounter();
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.RELOAD_ONE_BULLET_STEP,LogSystem.TUTORIAL_ACTION.TAP_DETECTED);
        break;

      case 7:
        opponent.currentHp = 101.0f;
        gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;

        if (gui.aimingPrompt)
        {
          gui.aimingPrompt.gameObject.SetActive(false);
        }
        gui.practiceSettings.Disable();
        opponent.ShowHPBar();
        ((WeaponRevolver)player.weapon).ResetTutorialShotCounter();
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.RELOAD_ONE_BULLET_STEP,LogSystem.TUTORIAL_ACTION.RELOAD_STEP_PASSED);
        break;

      case 11:

        gui.tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;

        if (gui.aimingPrompt)
        {
          gui.aimingPrompt.gameObject.SetActive(false);
        }

        gui.practiceSettings.Disable();
        ((WeaponRevolver)player.weapon).ResetTutorialShotCounter();
        break;

    case 12:
        gui.practiceSettings.Disable();
        break;
    default:
        if (gui.aimingPrompt)
        {
          gui.aimingPrompt.gameObject.SetActive(false);
        }
        gui.practiceSettings.Disable();
        break;
    }
    // From step 5 on, each call resets the crosshair to its default color.
    if (TutorialUtils.CurrentFixedStep > 4)
    {
      player.weapon.crosshair.ChangeToDefaultColor();
    }
    if (TutorialUtils.CurrentFixedStep >= 6)
    {
      // From step 6, a bullet manager with local x below -100 is first moved 1 world unit along x;
      // then its local y is fixed at -100.
      if (bulletManagerTransform.localPosition.x < -100)
      {
        Vector3 vect = new Vector3(bulletManagerTransform.position.x + 1, bulletManagerTransform.position.y, bulletManagerTransform.position.z);
        bulletManagerTransform.position = vect;
      }
    }

    if (TutorialUtils.CurrentFixedStep >= 6)
    {
      bulletManagerTransform.localPosition = new Vector3(bulletManagerTransform.localPosition.x, -100f, bulletManagerTransform.localPosition.z);
    }
  }

  public void ShowStoryComic()
  {
    List<string> comicList = new List<string>();
    comicList.Add("caught");
    comicList.Add("in_prison");
    ComicFullScreenScene.OpenScene(comicList, true, HNSceneManager.SCENE_TRANSITION.NONE, ComicFinished);
  }

  public void ComicFinished(string pageName)
  {
    ActiveUnuseObjects(true);
    ActiveNGUISceneCamera(true);
    AppController.instance.PrepareSignUp();
  }

  protected IEnumerator PreLoadSaloon()
  {
    yield return HNSceneManager.instance.LoadLevelAsync("PreSaloonScene");
  }
  
  protected void ResetCrossHairColor()
  {
    if(player != null)
    {
      player.weapon.crosshair.ChangeToDefaultColor();
    }
  }
  
  bool fingerWasDown = false;

  /// <summary>
  /// Input passes only when enabled, for finger 0, while running, with no debug panel and not on
  /// the settings button; fingerWasDown records that the player got the press.
  /// </summary>
  public override void OnFingerDown(int fingerIndex, Vector2 fingerPos)
  { 
    if (!EnabledInput) return;

    if (fingerIndex != 0)
      return;

    if (!this.Running)
    {
      return;
    }

  if (player.isDebugPanelShowing)
      return;
    
    if (gui.SettingsButtonAt(fingerPos))
    {
      return;
    }

    player.OnFingerDown(fingerPos);
    fingerWasDown = true;
  }

  public override void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
  { 
    if (!EnabledInput) return;

    if (fingerIndex != 0)
      return;

    // Only allow finger input through if the duel has started
    if (!this.Running)
    {
      return;
    }
    if (player.isDebugPanelShowing)
      return;

    if (gui.RunButtonIsAt(fingerPos))
    {
      return;
    }

    if (gui.SettingsButtonAt(fingerPos))
    {
      player.SetControls();
      return;
    }

    // A release is handled only if its press reached the player, so a release after a blocked
    // press is dropped.
    if (!fingerWasDown)
    {
      return;
    }
    fingerWasDown = false;
    // Recording HP before the release shows whether this tap damaged the opponent.
    float origOpponentHp = opponent.currentHp;
    player.OnFingerUp(fingerPos);
    // Stop shooting in the tutorial
    if (TutorialUtils.currentFixedStep == 2 && !IsInvoking("ShowAimingComic"))
    {
      player.ShootingEnabled = false;
      // Invoke this because we don't get feedback informing us of a shot passing the minimum height
      // due to disabling shooting
      Invoke("ShowAimingComic", 1.0f);
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.AIMING_FIRST_TAP,LogSystem.TUTORIAL_ACTION.FIRST_TAP_DETECTED);
    }

  // Before step 6, a shot that lowers the opponent's HP (for example 101 to 80) disables further
  // shooting.
  if (TutorialUtils.currentFixedStep < 6)
    {
    if (opponent.currentHp < origOpponentHp)
    {
      player.ShootingEnabled = false;
    }
    }

    // At step 6, emptying the weapon advances to step 7.
    if (TutorialUtils.currentFixedStep == 6)
    {
      if (player.weapon.currentBulletNumber <= 0)
      {
        TutorialUtils.GoToNextFixedStep();
        SetGuiForTutorial();
      }
    }
  }

  // play comic when press the first time for the first time
  void ShowAimingComic()
  {
    // Input stays off until EnablePlayer runs, 0.5 s after the comic finishes.
    EnabledInput = false;
    LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.AIMING_COMIC);
    ComicScene.OpenSceneWithAnimation(ComicScene.ComicAnimationMode.SCROLL_LEFT_THEN_SHOT_CLOSED,
        PAGE_LIST.AIMING, true, 0.2f, HNSceneManager.SCENE_TRANSITION.WIPE, OnAimingComicDidFinished);

    Invoke("EnableAiming", 0.5f);
  }

  // Called at the same time the comics shows, so at that point we should
  // allow shooting again
  void EnableAiming()
  {
    player.AimingEnabled = true;
  }

  // Enable Player again
  public void OnAimingComicDidFinished(string lastPageName)
  {
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.AIMING_COMIC,LogSystem.TUTORIAL_ACTION.FINISH_COMIC,LogSystem.TUTORIAL_CLICK_TYPE.COMIC,true);
      TutorialUtils.GoToNextFixedStep();
      SetGuiForTutorial();
      opponent.HideHPBar();
      Invoke("EnablePlayer", 0.5f);

      // Makes the opponent's skinned meshes keep updating while offscreen.
      foreach (SkinnedMeshRenderer renderer in opponent.GetComponentsInChildren<SkinnedMeshRenderer>())
      {
        renderer.updateWhenOffscreen = true;
      }
  }

  void EnablePlayer()
  {
    EnabledInput = true;
    player.ShootingEnabled = true;
  }

  #region IFingerEventHandler implementation
  /// <summary>
  /// Drags need only EnabledInput and finger 0; the running state is not checked.
  /// </summary>
  public override void OnDrag(int fingerIndex, Vector2 fingerPos, Vector2 delta)
  {
    if (!EnabledInput) return;

    if (fingerIndex != 0)
      return;

    player.OnDrag(delta);
  }

  private bool sentLog = false;

  public override void SceneDidAppear()
  {
    base.SceneDidAppear();
    // The comic-stage log is sent only on the scene's first appearance.
    if (!sentLog)
    {
      LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.FINISH_TUTORIAL, LogSystem.TUTORIAL_SUBSTAGE.COMIC,LogSystem.TUTORIAL_ACTION.TAP_DETECTED);
      sentLog = true;
    }
  }
}
#endregion
