/*
 * Keeps the session token, user id and email, backed by PlayerPrefs. The getters read PlayerPrefs
 * lazily, setting Value writes all three and saves them, and Status is recomputed from whether a
 * token exists.
 */
using UnityEngine;

public class Session
{
    public const int STATUS_VALID = 0;
    public const int STATUS_INVALID = 1;   
    public const int STATUS_UNIDENTIFIED = 2;   

    private const string KEY_SESSION = "Session";
    private const string KEY_USER_ID = "UserId";
    private const string KEY_EMAIL = "Email";

    bool m_isLoaded;
    string m_value;
    string m_userId;
    string m_email;

    public Session()
    {
        ResetStatus();
    }

    public int Status { get; private set; }

    public void ResetStatus()
    {
        // A stored token gives STATUS_UNIDENTIFIED; no token gives STATUS_INVALID.
        Status = !string.IsNullOrEmpty(Value) ? STATUS_UNIDENTIFIED : STATUS_INVALID;
    }

    public void Initializing()
    {
        Status = STATUS_UNIDENTIFIED;
    }

    public void Invalidate()
    {
        m_value = null;
        // Clears the stored token as well, so the next launch starts without one.
        PlayerPrefs.SetString(KEY_SESSION, string.Empty);
        PlayerPrefs.Save();
        ResetStatus();
    }

    public string Value
    {
        get
        {
            // PlayerPrefs is read at most once while the value is empty; after Invalidate on an
            // already loaded session, the getter returns null without rereading.
            if (!m_isLoaded && string.IsNullOrEmpty(m_value))
            { 
                m_value = PlayerPrefs.GetString(KEY_SESSION, string.Empty);
                m_isLoaded = true;
            }
            return m_value;
        }
        set
        {
            m_value = value;
            // The UserId and Email setters change memory only; they are persisted here, so set
            // them before setting Value.
            PlayerPrefs.SetString(KEY_USER_ID, UserId);
            PlayerPrefs.SetString(KEY_EMAIL, Email);
            PlayerPrefs.SetString(KEY_SESSION, m_value);
            PlayerPrefs.Save();
        }
    }

    public string UserId
    {
        get
        {
            // Falls back to PlayerPrefs while the field is empty, so assigning an empty id brings
            // back the stored one.
            if(string.IsNullOrEmpty(m_userId))
                m_userId = PlayerPrefs.GetString(KEY_USER_ID, string.Empty);

            return m_userId;
        }
        set
        {
            m_userId = value;
        }
    }

    public static string LocalUserId
    {
        get
        {
            // Reads PlayerPrefs directly, so a UserId that has been set but not yet persisted
            // through Value is not seen.
            return PlayerPrefs.GetString(KEY_USER_ID, string.Empty);
        }
    }

    public string Email
    {
        get
        {
            if (string.IsNullOrEmpty(m_email))
                m_email = PlayerPrefs.GetString(KEY_EMAIL, string.Empty);

            return m_email;
        }
        set
        {
            m_email = value;
        }
    }
}
