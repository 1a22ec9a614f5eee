/*
 * Groups the outcome enum and the string keys of an age gate view, for passing back its result,
 * close or success action, location and parameter.
 */
using UnityEngine;

public static class AgeGateView
{
    public enum eAgeGateResult
    {
        SUCCESS,
        FAILED,
        CANCELLED
    }

    public const string RESULT_KEY = "RESULT";

    public const string VIEW_CLOSED_ACTION = "CLOSED_ACTION";

    public const string CLOSE_ACTION_KEY = "CLOSE";

    public const string SUCCESS_ACTION_KEY = "SUCCESS";

    public const string LOCATION_KEY = "LOCATION";

    public const string PARAMETER_KEY = "PARAMETER";
}
