/*
 * Login screen whose animator bools signin and signup switch between a start panel, a sign-in form
 * and a sign-up form. Show stores the caller's callbacks and resets to the start panel. The form
 * methods check the input fields and hand the account name and password to those callbacks, or
 * show a message when a check fails. SignIn and SignUp clear their own fields and point Back at
 * ShowNew.
 */
using System;
using TMPro;
using UnityEngine;

public class LoginUI : UIController
{
    public const int MAX_LENGTH_EMAIL = 32;
    public const int MAX_LENGTH_PASS = 15;
    public const int MIN_LENGTH = 5;

    public GameObject objGroupNew;
    public GameObject objGroupAccount;
    public TMP_InputField loginAcc;
    public TMP_InputField loginPass;
    public InputWSA loginAccWSA;
    public InputWSA loginPassWSA;

    public TMP_InputField createAcc;
    public TMP_InputField createPass;
    public TMP_InputField createPass2;
    public InputWSA createAccWSA;
    public InputWSA createPassWSA;
    public InputWSA createPass2WSA;

    public Animator animState;

    /// <summary>
    /// Text wrappers over the input fields, letting validation read field contents and write
    /// filtered text back.
    /// </summary>
    public string LoginAccText
    {
        get
        {
            return loginAcc.text;
        }
        set
        {
            loginAcc.text = value;
        }
    }

    public string LoginPassText
    {
        get
        {
            return loginPass.text;
        }
        set
        {
            loginPass.text = value;
        }
    }

    public string CreateAccText
    {
        get
        {
            return createAcc.text;
        }
        set
        {
            createAcc.text = value;
        }
    }
    public string CreatePassText
    {
        get
        {
            return createPass.text;
        }
        set
        {
            createPass.text = value;
        }
    }

    public string CreatePass2Text
    {
        get
        {
            return createPass2.text;
        }
        set
        {
            createPass2.text = value;
        }
    }

    Action _onPlay;
    Action<string, string> _onCreate;
    Action<string, string> _onLogin;
    Action _onLoginFB;
    Action _onBack;

    public void Show(Action onPlay, Action<string, string> onCreate, Action<string, string> onLogin, Action onLoginFB)
    {
        _onPlay = onPlay;
        _onCreate = onCreate;
        _onLogin = onLogin;
        _onLoginFB = onLoginFB;
        ShowNew();
    }

    public void PlayNow()
    {
        _onPlay();
    }

    public void SignIn()
    {
        // Both bools are set each time so only one form is active.
        animState.SetBool("signin", true);
        animState.SetBool("signup", false);
        string emptyStr = string.Empty;
        LoginPassText = emptyStr;
        LoginAccText = emptyStr;
        _onBack = ShowNew;
    }

    public void SignUp()
    {
        animState.SetBool("signin", false);
        animState.SetBool("signup", true);
        string emptyStr = string.Empty;
        CreatePass2Text = emptyStr;
        CreatePassText = emptyStr;
        CreateAccText = emptyStr;
        _onBack = ShowNew;

    }

    public void CreateAccount()
    {
        // Each value is filtered and written back to its field, so the user sees exactly what is
        // sent; checks run name, then password, then match, and stop at the first failure.
        string userName = UIHelper.FilterCharacters(CreateAccText);
        CreateAccText = userName;
        if (string.IsNullOrEmpty(userName))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(149), null);
            return;
        }
        string pwd = UIHelper.FilterCharacters(CreatePassText);
        CreatePassText = pwd;
        if (string.IsNullOrEmpty(pwd))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(150), null);
            return;
        }
        string pwd2 = UIHelper.FilterCharacters(CreatePass2Text);
        CreatePass2Text = pwd2;
        // Compares the two filtered passwords, so a confirmation that differs only in characters
        // removed by the filter still matches.
        if (pwd != pwd2)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(68), null);
            return;
        }        
        _onCreate(userName, pwd);
    }

    public void Login()
    {
        // Unlike CreateAccount, login text is not filtered; only emptiness is checked before the
        // raw values are passed on.
        if (string.IsNullOrEmpty(LoginAccText))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(149), null);
            return;
        }
        if (string.IsNullOrEmpty(LoginPassText))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(150), null);
            return;
        }
        _onLogin(LoginAccText, LoginPassText);        
    }

    public void LoginFB()
    {
        _onLoginFB();        
    }

    public void Back()
    {
        // _onBack is assigned only by SignIn and SignUp.
        _onBack();
    }

    public void ShowNew()
    {
        animState.SetBool("signin", false);
        animState.SetBool("signup", false);
    }

    public void SetFirstSibling1()
    {
        // Moving the account group to the last sibling draws it above its siblings in the UI.
        objGroupAccount.transform.SetAsLastSibling();
    }

    public void SetFirstSibling2()
    {
        objGroupNew.transform.SetAsLastSibling();
    }
}
