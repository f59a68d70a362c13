/*
 * Plain fields for an error reply: timestamp, numeric status, error text and path.
 */
using UnityEngine;

public class ErrorJson
{
    public string timestamp;
    public int status;
    public string error;
    public string path;
}
