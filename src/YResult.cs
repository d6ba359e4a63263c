using UnityEngine;

/// <summary>
/// Operation outcome; is_failed is simply the negation of is_success.
/// </summary>
public class YResult
{
    public bool is_success; // if task is succeed or not
    public string errors; // text value of all errors
    public string warnings; // text value of all warnings
    public string logs; // text value of all pieces of info
    public bool is_failed { get {  return !is_success; } }
    /// <summary>
    /// Only a non-null, non-empty warnings string counts as having warnings.
    /// </summary>
    public bool is_warnings { get { if (warnings == null) { return false; }  if (warnings == "") { return false; } return true; } }

    public YResult(bool is_success, string errors = "", string warnings = "", string logs = "")
    {
        this.is_success = is_success;
        this.errors = errors;
        this.warnings = warnings;
        this.logs = logs;
    }
}
