/*
 * Names the stages of the loading progress bar and assigns each stage a length. That length comes
 * from a static table that is filled once, when the type is first used.
 */
using System.Collections;

public class LoadingProgressBar
{
    public enum STEPS
    {
        CONNECTING_SERVER = 0,
        CONNECTED_SERVER = 1,
        GOT_SERVER_RESPONSE = 2,
        UPDATING_RESOURCE = 3,
        FINISH_UPDATING_RESOURCE = 4,
        END = 5,

        /// <summary>
        /// These aliases share values with the stages above, so looking up an alias reads the same
        /// table entry.
        /// </summary>
        HTTP_CONNECTION = CONNECTING_SERVER,
        RECEIVE_SERVER_SETTINGS = CONNECTED_SERVER,
        LOGIN = GOT_SERVER_RESPONSE,
        RESOURCE_UPDATE = UPDATING_RESOURCE,
        RESOURCE_UPDATE_COMPLETE = FINISH_UPDATING_RESOURCE,
        READY = END
    }

    public static Hashtable progressBarStepLength;

    static LoadingProgressBar()
    {
        progressBarStepLength = new Hashtable();
        progressBarStepLength.Add(STEPS.CONNECTING_SERVER, 2);
        progressBarStepLength.Add(STEPS.CONNECTED_SERVER, 2);
        progressBarStepLength.Add(STEPS.GOT_SERVER_RESPONSE, 2);
        progressBarStepLength.Add(STEPS.UPDATING_RESOURCE, 9);
        progressBarStepLength.Add(STEPS.FINISH_UPDATING_RESOURCE, 0);
        progressBarStepLength.Add(STEPS.END, 0);
    }

    public static int GetStepLength(STEPS step)
    {
        // Every named stage has an entry, but an enum value cast from an unlisted number returns
        // null here, and unboxing that null throws.
        return (int)progressBarStepLength[step];
    }
}
