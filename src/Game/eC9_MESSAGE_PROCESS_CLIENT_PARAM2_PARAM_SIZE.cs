namespace Zensator.Game
{
    /// <summary>
    /// Lengths of the data arrays of each payload of a two-payload process-client message.
    /// </summary>
    public enum eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE
    {
        eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_INT_PARAM = 4,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_BOOL_PARAM = 4,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_FLOAT_PARAM = 4,
    }
}
