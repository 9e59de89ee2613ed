/*
 * A context whose UI type the UI manager resolves from the name NoDiamondTipView.
 */
using UnityEngine;
using ZendaRa;

public class NoDiamondTipContext : BaseContext  {
	
	public NoDiamondTipContext() : base(Singleton<UIManager>.Instance.GetUIType("NoDiamondTipView")){
	}
}
