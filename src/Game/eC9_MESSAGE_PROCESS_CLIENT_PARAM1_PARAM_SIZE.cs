namespace Zensator.Game
{
    /// <summary>
    /// Lengths of the data arrays of a one-payload process-client message (the setters use index 0 and 1).
    /// </summary>
    public enum eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PARAM_SIZE
    {
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_INT_PARAM = 4,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_BOOL_PARAM = 4,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_INT64_PARAM = 4,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_FLOAT_PARAM = 4,
    }
}
