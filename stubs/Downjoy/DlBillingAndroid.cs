// Stand-in for the Downjoy Android sign-in and billing SDK (DlBillingAndroid): not the SDK. Sign-in
// is not rebuilt here: every doLogin is refused by sending the fail callback to the object named
// in InitDownjoy, and nothing is ever paid.
using UnityEngine;

public class DlBillingAndroid
{
    static readonly DlBillingAndroid s_instance = new DlBillingAndroid();
    string m_callbackObject;

    public static DlBillingAndroid Instance { get { return s_instance; } }

    public void InitDownjoy(string gameObjectName_, string appId_, string appKey_, string channel_, string paymentKey_)
    {
        m_callbackObject = gameObjectName_;
    }

    public void doLogin(string successCallback_, string failCallback_, string errorCallback_)
    {
        GameObject target = Host.Find(m_callbackObject);
        if (target != null) target.SendMessage(failCallback_, "sign-in is not available here");
    }

    public void Log(string message_) { Debug.Log("Downjoy: " + message_); }
}
