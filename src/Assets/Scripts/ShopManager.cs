/*
 * Runs a shop screen with two purchases: a full energy refill and a timed EP boost. Each purchase
 * shows an approval box and then a result box, which pops in with a scale tween and hides after
 * one second. Start finds the objects named "Player" and "Timers", and every handler below depends
 * on them. The EP boost either reuses a type-4 TimedObject already held by Timers or registers a
 * new one. A once-per-second poll then writes its countdown to a label, and OnScheduleFinish
 * restores the button. Leaving the shop fades the shop panel out over 0.2 s, then fades the main
 * menu in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GARNOREN.MotM;


public class ShopManager : MonoBehaviour
{

    public GameObject panel_MainMenu;
    public GameObject panel_Shop;
    public GameObject messageBoxApproval;
    public GameObject messageBoxResult;
    public GameObject messageBoxApproval_Boost;
    public GameObject messageBoxResult_Boost;
    public GameObject label_BoostTime;
    public GameObject button_EPBoost;
    public GameObject scene3D;

    /// <summary>
    /// Panels handed to DisablePanel_Coroutine through fields, because that coroutine is started by
    /// name with only a float argument.
    /// </summary>
    private GameObject enablePanel;
    private GameObject disablePanel;
    /// <summary>
    /// Timer_Invoke reads this every second, so StartEPBoost assigns it before it calls
    /// StartInvoker.
    /// </summary>
    private TimedObject epTimedObject;
    private Player player;
    private Timers timers;
    /// <summary>
    /// Set once an existing type-4 timer is found in Timers; when false, StartEPBoost creates a new
    /// timer.
    /// </summary>
    private bool isEPTimerAvailable;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Player>();
        timers = GameObject.Find("Timers").GetComponent<Timers>();

        // If boost time is still left when the scene starts, the button is locked and greyed and
        // the countdown resumes.
        if (player.getEPBoostRemainingTime() > 0)
        {
            button_EPBoost.GetComponent<BoxCollider>().enabled = false;
            button_EPBoost.transform.FindChild("Background").GetComponent<UISprite>().color = Color.gray;
            StartEPBoost();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FullEnergyRecover()
    {
        // The refill needs both conditions: energy below its maximum and at least 1 hard currency.
        if (player.GetEnergy() < player.GetMaxEnergy() && player.GetHardCurrency() >= 1)
        {
            player.SetEnergy(player.GetMaxEnergy());
            DisableApprovalMessageBox();
            messageBoxResult.SetActive(true);
            messageBoxResult.transform.FindChild("Label").GetComponent<UILabel>().text = "Your energy is Full filled!!!";
            // Disabling, resetting and re-enabling the TweenScale replays the pop-in from the
            // start, even if a previous tween was still running.
            messageBoxResult.GetComponent<TweenScale>().enabled = false;
            messageBoxResult.GetComponent<TweenScale>().ResetToBeginning();
            messageBoxResult.GetComponent<TweenScale>().enabled = true;
            StartCoroutine("DisableResultMessage_Coroutine", 1f);
            // Action points are refilled along with energy.
            player.FullActionPoint();


        }

        else
        {
            DisableApprovalMessageBox();
            // When energy is full, this message wins even if gold is also short.
            if (player.GetEnergy() >= player.GetMaxEnergy())
            {
                messageBoxResult.SetActive(true);
                messageBoxResult.transform.FindChild("Label").GetComponent<UILabel>().text = "Your energy already is Full !!!";

            }
            else if(player.GetHardCurrency()<1)
            {
                messageBoxResult.SetActive(true);
                messageBoxResult.transform.FindChild("Label").GetComponent<UILabel>().text = "You dont have enough gold coins !!!";
            }
            messageBoxResult.GetComponent<TweenScale>().enabled = false;
            messageBoxResult.GetComponent<TweenScale>().ResetToBeginning();
            messageBoxResult.GetComponent<TweenScale>().enabled = true;
            StartCoroutine("DisableResultMessage_Coroutine", 1f);
        }
    }

    public void EnableMaskEPBoost()
    {
        // The boost requires at least 5 hard currency.
        if (player.GetHardCurrency() >= 5)
        {
            DisableApprovalMessageBox_Boost();
            messageBoxResult_Boost.SetActive(true);
            messageBoxResult_Boost.transform.FindChild("Label").GetComponent<UILabel>().text = "Your EP Boost is started!!!";
            messageBoxResult_Boost.GetComponent<TweenScale>().enabled = false;
            messageBoxResult_Boost.GetComponent<TweenScale>().ResetToBeginning();
            messageBoxResult_Boost.GetComponent<TweenScale>().enabled = true;
            StartCoroutine("DisableResultMessage_Boost_Coroutine", 1f);
            StartEPBoost();


        }

        else if (player.GetHardCurrency() < 5)
        {
            messageBoxResult.SetActive(true);
            messageBoxResult.transform.FindChild("Label").GetComponent<UILabel>().text = "You dont have enough gold coins !!!";
            StartCoroutine("DisableResultMessage_Boost_Coroutine", 1f);
        }
    }

    public void EnableApprovalMessageBox()
    {

        messageBoxApproval.SetActive(true);
        messageBoxApproval.GetComponent<TweenScale>().enabled = false;
        messageBoxApproval.GetComponent<TweenScale>().ResetToBeginning();
        messageBoxApproval.GetComponent<TweenScale>().enabled = true;
    }

    public void EnableApprovalMessageBox_Boost()
    {

        messageBoxApproval_Boost.SetActive(true);
        messageBoxApproval_Boost.GetComponent<TweenScale>().enabled = false;
        messageBoxApproval_Boost.GetComponent<TweenScale>().ResetToBeginning();
        messageBoxApproval_Boost.GetComponent<TweenScale>().enabled = true;
    }

    public void DisableApprovalMessageBox()
    {
        messageBoxApproval.SetActive(false);
    }

    public void DisableApprovalMessageBox_Boost()
    {
        messageBoxApproval_Boost.SetActive(false);
    }

    public void EnableMainMenuPanel()
    {
        PanelTweenAlphaDisable(panel_Shop);
        // Set after the fade-out starts but before its 0.2 s coroutine reads enablePanel, so the
        // main menu is still the panel faded in.
        enablePanel = panel_MainMenu;
		// Re-enables the BoxColliders on the 3D scene objects under ScaleFix/ObjectsWithCollider.
		// Each child must have a BoxCollider, or GetComponent returns null and the access throws.
		foreach(Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
		{
			// Tests activeSelf of the child's own GameObject, so colliders on inactive children
			// stay disabled.
			if(child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
				child.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
    }

    IEnumerator DisableResultMessage_Coroutine(float time)
    {
        yield return new WaitForSeconds(time);
        messageBoxResult.SetActive(false);
    }

    IEnumerator DisableResultMessage_Boost_Coroutine(float time)
    {
        yield return new WaitForSeconds(time);
        messageBoxResult_Boost.SetActive(false);
    }

    void PanelTweenAlphaDisable(GameObject _panel)
    {
        TweenAlpha tweenAlpha = _panel.GetComponent<TweenAlpha>();
        tweenAlpha.enabled = false;
        tweenAlpha.from = 1f;
        tweenAlpha.to = 0f;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
        // A second call within 0.2 s overwrites this, and the first panel is then never
        // deactivated.
        disablePanel = _panel;
        // The delay equals the tween duration, so the panel is deactivated only after it has fully
        // faded out.
        StartCoroutine("DisablePanel_Coroutine", 0.2f);
    }

    IEnumerator DisablePanel_Coroutine(float time)
    {
        yield return new WaitForSeconds(time);
        disablePanel.SetActive(false);
        // Chains the fade-in of enablePanel onto the end of the fade-out.
        PanelTweenAlphaEnable(enablePanel);
    }

    void PanelTweenAlphaEnable(GameObject _panel)
    {
        _panel.SetActive(true);
        TweenAlpha tweenAlpha = _panel.GetComponent<TweenAlpha>();
        tweenAlpha.enabled = false;
        tweenAlpha.from = 0f;
        tweenAlpha.to = 1f;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }

    public void StartInvoker()
    {
        // Fires immediately and then every 1 s, so the label is filled without waiting a second.
        InvokeRepeating("Timer_Invoke", 0f, 1f);
    }

    void Timer_Invoke()
    {
        // The label is only written when the timer's obj is non-null.
        if (epTimedObject.obj != null)
        {
            string time = timers.GetFormattedTime(epTimedObject);
            label_BoostTime.GetComponent<UILabel>().text = time;

        }
    }

    /// <summary>
    /// Registered as the completion callback of the type-4 timer. It unlocks the button and clears
    /// the player's boost flag, and its argument is unused.
    /// </summary>
    public void OnScheduleFinish(TimedObject timedObject)
    {
        button_EPBoost.GetComponent<BoxCollider>().enabled = true;
        button_EPBoost.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
        player.SetisEPBoostActive(false);
    }

    public void StartEPBoost()
    {

        player.SetisEPBoostActive(true);
        button_EPBoost.GetComponent<BoxCollider>().enabled = false;
        button_EPBoost.transform.FindChild("Background").GetComponent<UISprite>().color = Color.gray;
        foreach (TimedObject timedObject in timers.GetTimedObjects())
        {
            // Type 4 marks the EP boost timer, the same value passed when one is created below. If
            // several match, the last one wins.
            if (timedObject.type == 4)
            {
                epTimedObject = timedObject;
                isEPTimerAvailable = true;
                // Cancelling first keeps Timer_Invoke from running on more than one repeating
                // schedule.
                CancelInvoke("Timer_Invoke");
                StartInvoker();
                
            }
        }
        if (!isEPTimerAvailable)
        {
            TimedObject tObj = new TimedObject("epTimer", null, player.getEPBoostRemainingTime(), OnScheduleFinish, 4);
			// BoostExp is called only when the remaining time is exactly 3600.
			if (player.getEPBoostRemainingTime()==3600){
				player.BoostExp();
			}
            timers.AddTimedObjects(tObj);
            epTimedObject = tObj;
            CancelInvoke("Timer_Invoke");
            StartInvoker();
        }
    }
}
