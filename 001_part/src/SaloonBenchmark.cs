/*
 * Runs an on-screen frame-rate benchmark for the saloon scene by sampling frame rate while the
 * main camera sits still, sweeps, or wanders along X. OnGUI only changes guiState from the
 * buttons. Update then compares guiState, workState and shouldMoveCamera with copies taken at the
 * end of the previous Update, so each change is handled once, as an edge. A benchmark run chains
 * three tasks through Invoke calls, camera-move callbacks and coroutines, and keeps one FPS and
 * time entry per task. Freeform mode samples until the user presses End. Both modes show a text
 * report and write it to a file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public class SaloonBenchmark : MonoBehaviour {

	/// <summary>
	/// Length in seconds of each fixed sampling window, and how long the camera wanders in the
	/// third task; cameraSpeed is in world units per second.
	/// </summary>
	public static float benchmarkRunTime = 5;
	public static float cameraSpeed = 15;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static SaloonBenchmark instance;
	public static bool featureEnabled = true;
	public static FpsAlgorithms fpsAlgorithm = FpsAlgorithms.ARITHMETIC_AVERAGE;
	/// <summary>
	/// Each state is paired with a copy from the last frame. CacheStatesForNextFrame refreshes
	/// those copies only at the end of Update, so a change made in OnGUI, an Invoke or a coroutine
	/// shows up as a transition exactly once, on the next Update.
	/// </summary>
	private GUIStatus guiState = GUIStatus.INIT;
	private GUIStatus lastGuiState = GUIStatus.INIT;
	private WorkStatus workState = WorkStatus.IDLE;
	private WorkStatus lastWorkState = WorkStatus.IDLE;

	private Transform cameraTransform = null;
	private bool shouldMoveCamera = false;
	private bool lastShouldMoveCamera = false;
	private float cameraMoveTargetX;
	/// <summary>
	/// Runs through an Invoke when camera movement stops. Each callback may set a new target and a
	/// new callback, which chains the moves.
	/// </summary>
	private Action cameraMoveCallback;

	private float startTime;
	/// <summary>
	/// frames and accum are reset whenever sampling starts. fps and timeConsumed hold the last
	/// finished sample, which the result coroutines read a frame later.
	/// </summary>
	private long frames = 0;
	private float accum = 0;
	private float fps;
	private float timeConsumed;

	/// <summary>
	/// One entry per finished benchmark task; the list's count is the index of the next stage.
	/// </summary>
	private List<float> fpsList;
	private List<float> timeConsumedList;

	private string waitingLabelText = "";
	private string resultText = "";

	/// <summary>
	/// Puts both state machines back to their start, stops camera movement and drops pending
	/// Invokes, so a re-enabled component never resumes a half-finished run.
	/// </summary>
	public void OnEnable ()
	{
		guiState = lastGuiState = GUIStatus.INIT;
		workState = lastWorkState = WorkStatus.IDLE;
		lastShouldMoveCamera = shouldMoveCamera = false;
		CancelInvoke();
	}

	public void OnDisable ()
	{
		CancelInvoke();
	}

	public void Awake ()
	{
		instance = this;
		cameraTransform = GameObject.FindWithTag ("MainCamera").camera.transform;
	}

	public void OnDestroy ()
	{
		instance = null;
		CancelInvoke();
	}

	public void OnGUI ()
	{
		if (Settings.Release) {
			return;
		}

		//defined 100% screen size for resizing the gui
		float resizeX = (float)Screen.width / 320;
		float resizeY = (float)Screen.height / 480;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (resizeX, resizeY, 1));

		switch (guiState) {
			case GUIStatus.INIT:
				ShowInitGUI ();
				break;
			case GUIStatus.MAIN_MENU:
				ShowMainMenu ();
				break;
			case GUIStatus.BENCHMARK_WORKING:
				BeginButtonArea ();
				GUILayout.Label (waitingLabelText, "TextArea");
				EndButtonArea ();
				break;
			case GUIStatus.FREEFORM_WORKING:
				ShowFreeformWorking ();
				break;
			case GUIStatus.SERVER_WORKING:
				// OnGUI can run several times per frame, so the component is added only when it is
				// not already present.
				if (GetComponent<ServerIPConfig> () == null) {
					gameObject.AddComponent<ServerIPConfig> ();
				}
				break;
			case GUIStatus.BENCHMARK_RESULT:
			case GUIStatus.FREEFORM_RESULT:
				ShowResult ();
				break;
			default:
				break;
		}
	}

	private void BeginButtonArea ()
	{
		GUILayout.BeginArea (new Rect (0, 60, 320, 30));
		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
	}

	private void EndButtonArea ()
	{
		GUILayout.EndHorizontal ();
		GUILayout.EndArea ();
	}

	private void BeginResultArea ()
	{
		GUILayout.BeginArea(new Rect(10, 100, 300, 250));
		GUILayout.BeginVertical ("Box", GUILayout.Height(250));
	}

	private void EndResultArea ()
	{
		GUILayout.EndVertical ();
		GUILayout.EndArea ();
	}

	private void ShowInitGUI ()
	{
		BeginButtonArea ();
		if (GUILayout.Button ("<")) {
			guiState = GUIStatus.MAIN_MENU;
		}
		EndButtonArea ();
	}

	private void ShowMainMenu ()
	{
		BeginButtonArea ();

		if (GUILayout.Button (">")) {
			guiState = GUIStatus.INIT;
		}

		if (GUILayout.Button ("Benchmark")) {
			guiState = GUIStatus.BENCHMARK_WORKING;
			waitingLabelText = "Task 1/3 running...";
		}

		if (GUILayout.Button ("Freeform")) {
			guiState = GUIStatus.FREEFORM_WORKING;
		}

		if (GUILayout.Button ("Server")) {
			guiState = GUIStatus.SERVER_WORKING;
		}
		EndButtonArea ();
	}

	private void ShowResult ()
	{
		BeginButtonArea ();
		if (GUILayout.Button ("OK")) {
			guiState = GUIStatus.MAIN_MENU;
		}
		EndButtonArea ();

		BeginResultArea ();
		GUILayout.Label (resultText);
		EndResultArea ();
	}

	private void ShowFreeformWorking ()
	{
		BeginButtonArea ();
		if (GUILayout.Button ("End")) {
			// End frame rate sampling, start to gather result and show result
			workState = WorkStatus.IDLE;
			guiState = GUIStatus.FREEFORM_RESULT;
			resultText = string.Empty;
			StartCoroutine ("GatherFreeformResultCo");
		}
		EndButtonArea ();
	}

	/// <summary>
	/// The order matters: state changes are handled first, then sampling sees the resulting
	/// workState edge, then the camera moves, and only then are this frame's values cached as the
	/// last ones.
	/// </summary>
	public void Update ()
	{
		UpdateWorkState ();
		SampleFrameRateData ();
		MoveCamera ();
		CacheStatesForNextFrame ();
	}

	private void UpdateWorkState ()
	{
		// Handle state changed
		if (lastGuiState != guiState && guiState == GUIStatus.BENCHMARK_WORKING) {
			// Entering benchmark mode starts fresh result lists, parks the camera at the left
			// limit and begins task 1 three seconds later.
			fpsList = new List<float>();
			timeConsumedList = new List<float>();
			// Force camera to left
			ForceCameraPositionX (-10);
			// Wait 3 seconds for off scroll
			Invoke("StartBenchmarkFirstTask", 3);
		}

		// On entering freeform, workState is reset so the next check turns it into SAMPLING.
		// SampleFrameRateData sees that edge in the same Update.
		if (lastGuiState != guiState && guiState == GUIStatus.FREEFORM_WORKING) {
			workState = WorkStatus.IDLE;
		}

		if (guiState == GUIStatus.FREEFORM_WORKING && workState == WorkStatus.IDLE) {
			workState = WorkStatus.SAMPLING;
		}
	}

	/// <summary>
	/// Schedules the end of task 1 benchmarkRunTime seconds from now; the camera stays still during
	/// this task.
	/// </summary>
	private void StartBenchmarkFirstTask ()
	{
		// Start sampling frame rate, sampling will end in callback
		Invoke("GatherBenchmarkResult", benchmarkRunTime);
		workState = WorkStatus.SAMPLING;
	}

	private void SampleFrameRateData ()
	{
		// Start sampling
		if (lastWorkState != workState && workState == WorkStatus.SAMPLING) {
			HNDebug.Log ("Sampling starts");
			// Sampling starts here: the counters are zeroed and the start time is recorded.
			frames = 0;
			accum = 0;
			startTime = Time.time;
		}

		// Sampling frame
		if (workState == WorkStatus.SAMPLING) {
			++frames;
			// Adds this frame's instantaneous FPS. With timeScale 1 and a deltaTime of 0.02 s,
			// each frame adds 50.
			accum += Time.timeScale / Time.deltaTime;
		}

		// Sample end
		if (lastWorkState == WorkStatus.SAMPLING && workState != lastWorkState) {
			// Sampling ends on the first Update after workState leaves SAMPLING. For example, 250
			// frames over 5 s gives 50 with the frames-over-time formula, while the arithmetic
			// average is the mean of the per-frame values. Zero frames or zero time yields 0.
			timeConsumed = Time.time - startTime;
			if (fpsAlgorithm == FpsAlgorithms.ARITHMETIC_AVERAGE) {
				fps = frames == 0 ? 0 : accum / frames;
			} else
			{
				fps = timeConsumed == 0 ? 0 : frames / timeConsumed;
			}
			HNDebug.Log ("Sampling ends: fps = " + fps + ", timeConsumed = " + timeConsumed);
		}
	}

	private void CacheStatesForNextFrame ()
	{
		// Cache data for next frame
		lastGuiState = guiState;
		lastWorkState = workState;
		lastShouldMoveCamera = shouldMoveCamera;
	}

	/// <summary>
	/// Each frame steps toward the target by min(remaining distance, cameraSpeed * deltaTime). At
	/// speed 15 and deltaTime 0.02, that is 0.3 units, and the last step lands exactly on the
	/// target.
	/// </summary>
	private void MoveCamera ()
	{
		if (shouldMoveCamera) {
			float distance = cameraMoveTargetX - cameraTransform.position.x;
			float sign = distance >= 0 ? 1 : -1;
			float dis = Mathf.Abs(distance);
			// Once within 0.01 of the target, the flag drops, but this frame still applies the
			// final small step.
			if (dis < 0.01f) {
				shouldMoveCamera = false;
			}

			float offset = cameraSpeed * Time.deltaTime;
			cameraTransform.position += new Vector3 (sign * Mathf.Min(dis, offset), 0, 0);
		}

		// Fires on the frame where movement has just stopped, including a stop forced by
		// StopCameraMoving. The zero-delay Invoke runs the callback outside this Update.
		if (lastShouldMoveCamera && !shouldMoveCamera) {
			// Camera moving is just stop, call close function
			Invoke("CallCameraMoveCallback", 0);
		}
	}

	/// <summary>
	/// Waits one frame so Update can finish the sample that the End button stopped, then formats
	/// the report and saves it.
	/// </summary>
	private IEnumerator GatherFreeformResultCo ()
	{
		// Wait 0 seconds for the last frame ends sampling
		yield return 0;
		StringBuilder sb = new StringBuilder ();
		sb.Append ("FREEFORM RESULT\n\n");
		sb.Append (string.Format("FPS is {0} in {1}s.", fps.ToString ("f2"), timeConsumed.ToString ("f2")));
		resultText = sb.ToString ();

		SaveResultToFile ();
	}

	private void GatherBenchmarkResult ()
	{
		// Ends the current sample. OTHER is neither IDLE nor SAMPLING, so the end edge is
		// detected, and a later switch back to SAMPLING counts as a new start.
		workState = WorkStatus.OTHER;
		StartCoroutine (GatherBenchmarkResultAndContinueCo ());
	}

	private IEnumerator GatherBenchmarkResultAndContinueCo ()
	{
		// Wait 0 seconds for the last frame ends sampling
		yield return 0;
		// The current stage is the number of tasks already recorded: 0 after task 1, 1 after task
		// 2, 2 after task 3.
		int stage = fpsList.Count;
		// Result of current stage
		fpsList.Add (fps);
		timeConsumedList.Add (timeConsumed);

		// After task 1 this shows "Task 2/3". In stage 2 the label is replaced below before it is
		// drawn.
		waitingLabelText = "Task " + (stage + 2) + "/3 running...";

		switch (stage) {
			case 0:
				// Complete the first stage, camera moving from right to left
				ForceCameraPositionX (SaloonScene.instance.clampXMax);
				// Task 2 samples while the camera sweeps from the right limit to the left, then
				// back through cameraMoveCallbackFunction.
				workState = WorkStatus.SAMPLING;

				// Set camera target
				shouldMoveCamera = true;
				cameraMoveTargetX = SaloonScene.instance.clampXMin;
				cameraMoveCallback = cameraMoveCallbackFunction;
				break;
			case 1:
				// Start second task, camera move randomly
				workState = WorkStatus.SAMPLING;
				RandomlySetCameraTargetPosition ();
				// Stop moving at end of this task
				Invoke ("StopCameraMoving", benchmarkRunTime);
				break;
			case 2:
				// Gather the last task and gather final result
				waitingLabelText = "Gathering final result...";
				yield return new WaitForSeconds (0.5f);
				GatherFinalResultAndUpdateStates ();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Second leg of task 2: after reaching the left limit, the camera heads back to the right
	/// limit. Arriving there calls GatherBenchmarkResult, which ends task 2.
	/// </summary>
	private void cameraMoveCallbackFunction ()
	{
		shouldMoveCamera = true;
		cameraMoveTargetX = SaloonScene.instance.clampXMax;
		cameraMoveCallback = GatherBenchmarkResult;
	}

	/// <summary>
	/// Builds the report and switches the GUI to the result screen. The overall average is weighted
	/// by each task's duration, not a plain mean.
	/// </summary>
	private void GatherFinalResultAndUpdateStates ()
	{
		// Stage done
		StringBuilder sb = new StringBuilder ();
		sb.Append ("BENCHMARK RESULT\n\n");

		float fprsSum = 0;
		float timeSum = 0;

		sb.Append (string.Format("[Camera moving speed: {0}, Benchmark running time: {1}, FPS algorithm: {2}]\n\n", cameraSpeed, benchmarkRunTime, fpsAlgorithm));
		for (int i = 0; i < fpsList.Count; ++i) {
			sb.Append (string.Format("Task {0}: FPS is {1} in {2}s.\n", i + 1, fpsList[i].ToString("f2"), timeConsumedList[i].ToString("f2")));
			// Example: 60 FPS over 5 s plus 30 FPS over 10 s gives (300 + 300) / 15 = 40 FPS.
			fprsSum += fpsList[i] * timeConsumedList[i];
			timeSum += timeConsumedList[i];
		}

		// With no recorded time, the sum stays 0 instead of dividing by zero.
		if (timeSum != 0) {
			fprsSum /= timeSum;
		}
		sb.Append (string.Format("Average FPS is {0} in {1}s.\n", fprsSum.ToString("f2"), timeSum.ToString("f2")));

		resultText = sb.ToString ();
		SaveResultToFile ();

		workState = WorkStatus.IDLE;
		guiState = GUIStatus.BENCHMARK_RESULT;
	}

	private void SaveResultToFile ()
	{
		// An empty report writes nothing.
		if (string.IsNullOrEmpty (resultText)) {
			return;
		}

		// Each report gets its own file in the persistent data folder, named from the current
		// local time down to milliseconds, with no extension added.
		var path = Application.persistentDataPath + Path.DirectorySeparatorChar + "BenchmarkResult" + System.DateTime.Now.ToString ("yyyyMMdd_hhmmssfff");
		File.WriteAllText (path, resultText);
	}

	private void CallCameraMoveCallback ()
	{
		if (cameraMoveCallback != null) {
			cameraMoveCallback();
		}
	}

	private void ForceCameraPositionX (float x)
	{
		var pos = cameraTransform.position;
		// Clamps to the scene's X limits, so the -10 used at benchmark start becomes clampXMin if
		// that limit is greater.
		pos = new Vector3 (Mathf.Clamp (x, SaloonScene.instance.clampXMin, SaloonScene.instance.clampXMax), cameraTransform.position.y, cameraTransform.position.z);
		cameraTransform.position = pos;
	}

	/// <summary>
	/// Registers itself as the move callback, so each time the camera reaches a random target, a
	/// new one is chosen until StopCameraMoving replaces the callback.
	/// </summary>
	private void RandomlySetCameraTargetPosition ()
	{
		shouldMoveCamera = true;
		cameraMoveTargetX = UnityEngine.Random.Range (SaloonScene.instance.clampXMin, SaloonScene.instance.clampXMax);
		cameraMoveCallback = RandomlySetCameraTargetPosition;
	}

	/// <summary>
	/// If the camera is already still, task 3 ends now. Otherwise, stopping the camera triggers the
	/// stop edge in MoveCamera, which then calls GatherBenchmarkResult through the callback.
	/// </summary>
	private void StopCameraMoving ()
	{
		if (!shouldMoveCamera) {
			GatherBenchmarkResult ();
		} else {
			shouldMoveCamera = false;
			cameraMoveCallback = GatherBenchmarkResult;
		}
	}

	private enum GUIStatus {
		INIT,
		MAIN_MENU,
		BENCHMARK_WORKING,
		BENCHMARK_RESULT,
		FREEFORM_WORKING,
		SERVER_WORKING,
		FREEFORM_RESULT
	}

	/// <summary>
	/// OTHER marks the gap between benchmark tasks, when results are being gathered.
	/// </summary>
	private enum WorkStatus {
		IDLE,
		SAMPLING,
		OTHER
	}
}
