/*
 * Logs one formatted report of the device when this component starts. The report covers the CPU,
 * memory, input sensors, graphics device and rendering features, all read from Unity's SystemInfo.
 * It is written once per Start call, so each enabled instance produces its own report.
 */
using UnityEngine;

public class SysInfoOutput : MonoBehaviour
{
    public void Start()
    {
        // The placeholders {0} to {19} are numbered in the same order as the values in the array
        // passed below.
        var report = "****************RENVEVEL System Info Output*************" +
            "\nGENERAL INFORMATION\n    Device Type : {0}" +
            "\n    Operating System : {1}" +
            "\n    Processor Type : {2}" +
            "\n    Processor Count : {3}" +
            "\n    System Memory Size : {4}" +
            "\nGENERAL GAME CAPACITY" +
            "\n    Supports Accelerometer : {5}" +
            "\n    Supports Gyroscope : {6}" +
            "\n    Supports Vibration : {7}" +
            "\n    Supports Location Service : {8}" +
			"\n\nGRAPHICS INFORMATION" +
            "\n    Graphics Device Name : {9}" +
            "\n    Graphics Device ID : {10}" +
            "\n    Graphics Device Version : {11}" +
            "\n    Graphics Memory Size : {12}" +
            "\n    Graphics Shader Level: {13}" +
            "\n    Graphics Pixel Fillrate : {14}" +
            "\nGRAPHICS GAME CAPACITY" +
            "\n    Supports Shadows : {15}" +
            "\n    Supports Render Textures : {16}" +
            "\n    Supports Image Effects : {17}" +
            "\n    Supports Vertex Programs : {18}" +
            "\n    Supports Render Target Count : {19}" +
			"\n************************************************************";
        // The position of each array entry decides which label it prints under. To add a line,
        // give it placeholder {20} and append the value at the end, or every later label will be
        // wrong. Booleans print as True or False, and sizes print as plain numbers with no units.
        HNDebug.Log(string.Format(report, new object[] {
            SystemInfo.deviceType,
            SystemInfo.operatingSystem,
            SystemInfo.processorType,
            SystemInfo.processorCount,
            SystemInfo.systemMemorySize,
            SystemInfo.supportsAccelerometer,
            SystemInfo.supportsGyroscope,
            SystemInfo.supportsVibration,
            SystemInfo.supportsLocationService,
            SystemInfo.graphicsDeviceName,
            SystemInfo.graphicsDeviceID,
            SystemInfo.graphicsDeviceVersion,
            SystemInfo.graphicsMemorySize,
            SystemInfo.graphicsShaderLevel,
            SystemInfo.graphicsPixelFillrate,
            SystemInfo.supportsShadows,
            SystemInfo.supportsRenderTextures,
            SystemInfo.supportsImageEffects,
            SystemInfo.supportsVertexPrograms,
            SystemInfo.supportedRenderTargetCount }));
    }
}
