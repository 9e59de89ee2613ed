/*
 * A tip dialog for when more diamonds are needed. InitOnce finds its texts and buttons under fixed
 * child paths, fills them with localized strings and wires the buttons. Entering marks the
 * activity confirm view's return type as NoDiamond and shows the object, while pausing or exiting
 * hides it. Cancel pops this context, and confirm pushes a coin purchase context on top.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZendaRa;


public class NoDiamondTipView : BaseView {
	private Button buttonReturn;
	private Text describeText;
	private Text cancelText;
	private Text confirmText;
	private Button cancelBtn;
	private Button confirmBtn;

	public NoDiamondTipView (){
	}
		

	/// <summary>
	/// Paths are relative to this transform; if a child is renamed, Find returns null and the
	/// GetComponent call on it throws.
	/// </summary>
	void InitChooseViewOnce(){
		describeText = transform.Find ("bg/bg/decribe").GetComponent<Text> ();
		cancelText = transform.Find ("bg/Button_left/Text (1)").GetComponent<Text> ();
		confirmText = transform.Find ("bg/Button_right/Text (1)").GetComponent<Text> ();

		cancelBtn = transform.Find ("bg/Button_left").GetComponent<Button> ();
		confirmBtn = transform.Find ("bg/Button_right").GetComponent<Button> ();

		describeText.text = LTLocalization.GetText ("13");//需要更多钻石
		cancelText.text = LTLocalization.GetText ("1019");
		confirmText.text = LTLocalization.GetText ("1018");
	}

	void Register(){
		cancelBtn.onClick.AddListener (OnClickButtonReturn);
	
		confirmBtn.onClick.AddListener (OnClickButtonConfirm);
	}
		

	/// <summary>
	/// The lookup must run before Register, because Register uses the button fields it fills.
	/// </summary>
	public override void InitOnce ()
	{
		InitChooseViewOnce ();
		Register ();
	}

	public override void OnEnter (BaseContext context)
	{
		base.OnEnter (context);
		AcitivityConfirmView.Instance.returnType = ReturnType.NoDiamond;
		gameObject.SetActive (true);
	}

	public override void OnExit (BaseContext context)
	{
		base.OnExit (context);
		gameObject.SetActive (false);
	}

	public override void OnPause (BaseContext context)
	{
		base.OnPause (context);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// When a context pushed on top, such as the coin purchase one, is popped, this view shows
	/// briefly and then pops itself as well.
	/// </summary>
	public override void OnResume (BaseContext context)
	{
		base.OnResume (context);
		gameObject.SetActive (true);
		Singleton<ContextManager>.Instance.Pop();
	}

	#region Button's Callback
	void OnClickButtonReturn(){
		AudioManager.Instance.PlayTone ("UI_Click");
		Singleton<ContextManager>.Instance.Pop();
	}
	void OnClickButtonConfirm(){
		AudioManager.Instance.PlayTone ("UI_Click");
		Singleton<ContextManager>.Instance.Push (new BuyCoinContext ());
	}
	#endregion

}
