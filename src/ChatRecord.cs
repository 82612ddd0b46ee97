/*
 * Holds one chat message: creation time in a long slot, VIP level in an int slot, and user ID,
 * user name and text in three string slots. Each sync also stores a filtered copy of the text. The
 * formatted display line is built on first request and then cached.
 */
using UnityEngine;

public class ChatRecord : SyncModel
{
       public const int _CREATE_AT = 0;
       public const int _USER_ID = 1;
       public const int _USER_NAME = 2;
       public const int _VIP_LEVEL = 3;
       public const int _CHAT_CONTENT = 4;
       public const int COUNT = 5;

       static int OFF_CREATE_AT;
       static int OFF_VIPLEVEL;
       public const int INT_COUNT = 1;
       public const int LONG_COUNT = 1;

       public const int STR_USER_ID = 0;
       public const int STR_USER_NAME = 1;
       public const int STR_CHAT_CONTENT = 2;
       public const int STR_COUNT = 3;
       private string chatLine;



       /// <summary>
       /// Property IDs 1, 2 and 4 map to string slots 0, 1 and 2. ID 3 goes to the int slot and ID
       /// 0 to the long slot.
       /// </summary>
       public ChatRecord()
               : base(0, INT_COUNT, LONG_COUNT, 0, 0, STR_COUNT, 0)
       {
               OFF_CREATE_AT = AddPropertyLong(_CREATE_AT);
               OFF_VIPLEVEL = AddPropertyInt(_VIP_LEVEL);

               RegisterPropertyIndex(_USER_ID, STR_USER_ID);
               RegisterPropertyIndex(_USER_NAME, STR_USER_NAME);
               RegisterPropertyIndex(_CHAT_CONTENT, STR_CHAT_CONTENT);
       }

       public long CreateAt
       {
               get
               {
                       return GetPropLong(OFF_CREATE_AT);
               }
       }

       public int VipLevel
       {
               get
               {
                       return GetPropInt(OFF_VIPLEVEL);
               }
       }

       public string UserId
       {
               get
               {
                       return GetString(STR_USER_ID);
               }
       }

       public string UserName
       {
               get
               {
                       return GetString(STR_USER_NAME);
               }
       }

       public string ChatContent
       {
               get
               {
                       return GetString(STR_CHAT_CONTENT);
               }
       }

       public string FillteredContent
       {
               get;
               private set;
       }

    public string ChatLine
    {
        get
        {
            // The line is rebuilt only while the cache is null or empty. Sync does not clear it,
            // so a later sync leaves the earlier line in place.
            if (string.IsNullOrEmpty(chatLine))
            {
                chatLine = UIHelper.ChatLineContent(this, true, false);
            }
            return chatLine;
        }
    }

    public override void Sync(object val)
    {
        // Filtering follows base.Sync, so it reads ChatContent after the base has processed val.
        base.Sync(val);
        FillteredContent = UIHelper.FilterCharacters(ChatContent);
    }


}
