/*
 * Runs a coin-purchase dialog. Opening and closing it play animations and sounds and set the
 * shared dialog flag. Each buy button adds a fixed amount to Player.instance._gold, saves, and
 * refreshes the shown count. A moves-over dialog can also open this one: that dialog is closed
 * first and reopened when this one closes.
 */
using UnityEngine;

public class GoldMarketScript : MonoBehaviour {
	
	public TextMesh _coinCount;
	
	Animator _anim;

	/// <summary>
	/// Only Open(MovesOverDialogScript) sets this field. Close reopens that dialog and then clears
	/// the field, so a later plain Open does not reopen it.
	/// </summary>
	MovesOverDialogScript _openWhenClose;
	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator>();
		
		_coinCount.text = Player.instance._gold + "";
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Open() {
		if (!DialogManagerScript.IsDialogOpenable())
						return;
		DialogManagerScript.SetVisible ();
		_coinCount.text = Player.instance._gold + "";
		_anim.Play ("GoldMarketOpen");
		AudioController.PlayDialogOpenS ();
	}

	/// <summary>
	/// This overload does not make the IsDialogOpenable check that the parameterless Open makes.
	/// </summary>
	public void Open(MovesOverDialogScript movesOverDialog) {
		DialogManagerScript.SetVisible ();
		movesOverDialog.JustClose ();
		_coinCount.text = Player.instance._gold + "";

		_anim.Play ("GoldMarketOpen");
		AudioController.PlayDialogOpenS ();
		_openWhenClose = movesOverDialog;
	}
	
	public void Close() {
		DialogManagerScript.SetInvisible ();
		_anim.Play ("GoldMarketClose");
		AudioController.PlayDialogCloseS ();
		if (_openWhenClose != null)
			_openWhenClose.Open();
		_openWhenClose = null;
	}
	
	public void BuyCoins10() {
		Player.instance._gold += 10;
		Player.instance.Save ();
		_coinCount.text = Player.instance._gold + "";
		AudioController.PlayCoinBuyS ();
	}
	
	public void BuyCoins50() {
		Player.instance._gold += 50;
		Player.instance.Save ();
		_coinCount.text = Player.instance._gold + "";
		AudioController.PlayCoinBuyS ();
	}
	
	public void BuyCoins100() {
		Player.instance._gold += 100;
		Player.instance.Save ();
		_coinCount.text = Player.instance._gold + "";
		AudioController.PlayCoinBuyS ();
	}
	
	public void BuyCoins500() {
		Player.instance._gold += 500;
		Player.instance.Save ();
		_coinCount.text = Player.instance._gold + "";
		AudioController.PlayCoinBuyS ();
	}
}
