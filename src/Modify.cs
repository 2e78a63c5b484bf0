/*
 * Runs a vehicle upgrade shop whose stats, upgrade levels and shared cash balance all live in
 * PlayerPrefs. Most keys are built from a stat name, the selected vehicle index from
 * mainMenuScript.vehicleCounter, and a Police or Thief suffix chosen by mainMenuScript.isPolice.
 * Start seeds default stats once per vehicle through initialize, then setBars copies the stored
 * upgrade levels into four fill images. Each purchase method checks ownership, level and cash,
 * adds this component's increment fields onto the stored stats, deducts the price, raises a level
 * by 0.25 and redraws. showModifyPanel and hideModifyPanel switch between this panel and the main
 * menu and keep mainMenuScript.isModify in step.
 */
using UnityEngine;
using UnityEngine.UI;
public class Modify : MonoBehaviour {
	/// <summary>
	/// Starting stat values that initialize adds to each seeded vehicle's stored stats the first
	/// time that vehicle and side are seen; purchases never use them.
	/// </summary>
	[Header("initialize")]
	public float iniTireFriction;
	public float iniMaxSpeedForward;
	public float iniMaxSpeedReverse;
	public float iniMaxBrakeForce;
	public float iniBrakeForceToMaxSlip;
	public float iniAntiRoll;
	public float iniMaxDriveSlip;
	public float iniDriveForceToMaxSlip;
	public float iniForceCurveShape;
	public float iniMaxDriveForce;
	/// <summary>
	/// Per-purchase increments: AccelerationUpdate adds these three to the selected vehicle's
	/// stored values on each successful purchase, so after four purchases a stat equals its ini
	/// value plus four times the increment.
	/// </summary>
	[Header("Acceleration")]
	public float TireFriction;
	public float MaxSpeedForward;
	public float MaxSpeedReverse;
	/// <summary>
	/// Increments that BrakesUpdate adds to the stored brake stats on each successful purchase.
	/// </summary>
	[Header("Brakes")]
	public float MaxBrakeForce;
	public float BrakeForceToMaxSlip;


	/// <summary>
	/// Increment that AntiRollUpdate adds to the stored AntiRoll stat on each successful purchase.
	/// </summary>
	[Header("Anti Roll")]
	public float AntiRoll;

	/// <summary>
	/// Increments that MotorUpdate adds to the four stored motor stats on each successful purchase.
	/// </summary>
	[Header("Motor")]
	public float MaxDriveForce;
	public float MaxDriveSlip;
	public float DriveForceToMaxSlip;
	public float ForceCurveShape;


	[Header("Modify Canvas")]

	public GameObject modifyPanel;
	public GameObject MainMenuPanel;
	public Text txtCash;

	/// <summary>
	/// Fill images whose fillAmount is read straight from the stored level keys, which move from 0
	/// to 1 in steps of 0.25.
	/// </summary>
	public Image moterBar;
	public Image acceBar;
	public Image brakeBar;
	public Image AntiRollBar;

	[Header("Script Ref")]
	public MainMenuScript mainMenuScript;

	/// <summary>
	/// Integer costs compared against the int Cash key; a purchase goes ahead only when Cash is at
	/// least the price.
	/// </summary>
	[Header("Prices")]
	public int accelerationPrice;
	public int moterPrice;
	public int antiRollPrice;
	public int brakesPrice;

	/// <summary>
	/// Order matters: initialize seeds the stat keys before anything reads them, and setBars then
	/// shows the levels for whichever vehicle and side mainMenuScript currently selects.
	/// </summary>
	void Start () {
		txtCash.text = "Cash $" + PlayerPrefs.GetInt("Cash");
		initialize ();
		setBars ();
	}
	/// <summary>
	/// Buys one motor upgrade for the selected vehicle on the current side; if any check fails,
	/// nothing is written and only the cash text is refreshed.
	/// </summary>
	public void MotorUpdate(){
		if (mainMenuScript.isPolice) {
			// Ownership test: the Vehicle key for this index and side must be positive; a missing
			// key reads as 0, so a vehicle that was never bought cannot be upgraded.
			if(PlayerPrefs.GetInt("Vehicle "+mainMenuScript.vehicleCounter + "Police") > 0){
				// Level cap, worked through: a new vehicle reads 0, and purchases take it to 0.25,
				// 0.5, 0.75, then 1.0; 0.25 adds exactly in binary floating point, so the fourth
				// purchase lands on 1 and this check refuses a fifth.
				if(PlayerPrefs.GetFloat("moterBar"+mainMenuScript.vehicleCounter + "Police")<1){		//Check if Vehicle already updated or Not
					if (PlayerPrefs.GetInt ("Cash") >= moterPrice) {		//Check enough money
						// Each stat is read, raised by this component's increment and written
						// back, so the stored value is the ini start plus one increment per
						// purchase; if initialize had not seeded it, the missing key reads as 0
						// and only the increments add up.
						PlayerPrefs.SetFloat ("MaxDriveSlip" + mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("MaxDriveSlip" + mainMenuScript.vehicleCounter+"Police") + MaxDriveSlip);
						PlayerPrefs.SetFloat ("DriveForceToMaxSlip" + mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat ("DriveForceToMaxSlip" + mainMenuScript.vehicleCounter+"Police") + DriveForceToMaxSlip);
						PlayerPrefs.SetFloat ("ForceCurveShape" + mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat ("ForceCurveShape" + mainMenuScript.vehicleCounter+"Police") + ForceCurveShape);
						PlayerPrefs.SetFloat("MaxDriveForce"+mainMenuScript.vehicleCounter+"Police", PlayerPrefs.GetFloat("MaxDriveForce"+mainMenuScript.vehicleCounter+"Police") + MaxDriveForce);

						// The cash check above has already passed, so the deduction follows the
						// stat writes with no failure path in between.
						PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - moterPrice);		//Deduct Money
						txtCash.text = "Cash $" + PlayerPrefs.GetInt ("Cash");		//Show Remaining Cash

						PlayerPrefs.SetFloat("moterBar"+mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("moterBar"+mainMenuScript.vehicleCounter + "Police")+0.25f);
						setBars();		//Update UI
						Debug.Log ("moter update police");

					}
				}
			}
			else{

			}
		} 
		else {
			// Mirrors the police branch with the Thief suffix, so the two sides keep separate
			// ownership, stats and levels while sharing one Cash balance.
			if(PlayerPrefs.GetInt("Vehicle "+mainMenuScript.vehicleCounter + "Thief") > 0){
				if(PlayerPrefs.GetFloat("moterBar"+mainMenuScript.vehicleCounter + "Thief")<1){		//Check if Vehicle already updated or Not
					if (PlayerPrefs.GetInt ("Cash") >= moterPrice) {		//Check enough money			
						PlayerPrefs.SetFloat ("MaxDriveSlip" + mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("MaxDriveSlip" + mainMenuScript.vehicleCounter+"Thief") + MaxDriveSlip);
						PlayerPrefs.SetFloat ("DriveForceToMaxSlip" + mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat ("DriveForceToMaxSlip" + mainMenuScript.vehicleCounter+"Thief") + DriveForceToMaxSlip);
						PlayerPrefs.SetFloat ("ForceCurveShape" + mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat ("ForceCurveShape" + mainMenuScript.vehicleCounter+"Thief") + ForceCurveShape);
						PlayerPrefs.SetFloat("MaxDriveForce"+mainMenuScript.vehicleCounter+"Thief", PlayerPrefs.GetFloat("MaxDriveForce"+mainMenuScript.vehicleCounter+"Thief") + MaxDriveForce);
						PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - moterPrice);		//Deduct Money
						txtCash.text = "Cash $" + PlayerPrefs.GetInt ("Cash");				//Show Remaining Cash
						PlayerPrefs.SetFloat("moterBar"+mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("moterBar"+mainMenuScript.vehicleCounter + "Thief")+0.25f);
						setBars();		//Update UI
						Debug.Log ("moter update thief");

					}
				}
			}
			else{

			}
		}
		// Refreshes the cash text even when a check refused the purchase, so the display matches
		// the stored balance after every call.
		txtCash.text = "Cash $" + PlayerPrefs.GetInt("Cash");
	}
	/// <summary>
	/// Same ownership, level and cash checks as MotorUpdate, but raises TireFriction and both speed
	/// limits and tracks its level under the acceBar key.
	/// </summary>
	public void AccelerationUpdate(){
		if (mainMenuScript.isPolice) {
			if(PlayerPrefs.GetInt("Vehicle "+mainMenuScript.vehicleCounter + "Police") > 0){
				if(PlayerPrefs.GetFloat("acceBar"+mainMenuScript.vehicleCounter + "Police")<1){									//Check if Vehicle already updated or Not
					if (PlayerPrefs.GetInt ("Cash") >= accelerationPrice) {										//Check enough money

						PlayerPrefs.SetFloat ("TireFriction" + mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("TireFriction" + mainMenuScript.vehicleCounter+"Police") + TireFriction);
						PlayerPrefs.SetFloat ("MaxSpeedForward" + mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat ("MaxSpeedForward" + mainMenuScript.vehicleCounter+"Police") + MaxSpeedForward);
						PlayerPrefs.SetFloat ("MaxSpeedReverse" + mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat ("MaxSpeedReverse" + mainMenuScript.vehicleCounter+"Police") + MaxSpeedReverse);

						PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - accelerationPrice);										//Deduct Money
						txtCash.text = "Cash $" + PlayerPrefs.GetInt ("Cash");										//Show Remaining Cash

						PlayerPrefs.SetFloat("acceBar"+mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("acceBar"+mainMenuScript.vehicleCounter + "Police")+0.25f);
						setBars();																			//Update UI

					}

				}
			}
			else{

			}
		} 
		else {
			if(PlayerPrefs.GetInt("Vehicle "+mainMenuScript.vehicleCounter + "Thief") > 0){
				if(PlayerPrefs.GetFloat("acceBar"+mainMenuScript.vehicleCounter + "Thief")<1){		//Check if Vehicle already updated or Not
					if (PlayerPrefs.GetInt ("Cash") >= accelerationPrice) {		//Check enough money

						PlayerPrefs.SetFloat ("TireFriction" + mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("TireFriction" + mainMenuScript.vehicleCounter+"Thief") + TireFriction);
						PlayerPrefs.SetFloat ("MaxSpeedForward" + mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat ("MaxSpeedForward" + mainMenuScript.vehicleCounter+"Thief") + MaxSpeedForward);
						PlayerPrefs.SetFloat ("MaxSpeedReverse" + mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat ("MaxSpeedReverse" + mainMenuScript.vehicleCounter+"Thief") + MaxSpeedReverse);

						PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - accelerationPrice);		//Deduct Money
						txtCash.text = "Cash $" + PlayerPrefs.GetInt ("Cash");		//Show Remaining Cash

						PlayerPrefs.SetFloat("acceBar"+mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("acceBar"+mainMenuScript.vehicleCounter + "Thief")+0.25f);
						setBars();		//Update UI

					}
				}
			}
			else{

			}
		}
		txtCash.text = "Cash $" + PlayerPrefs.GetInt("Cash");
	}
	/// <summary>
	/// Same purchase flow for the single AntiRoll stat, with its level stored under the AntiRollBar
	/// key.
	/// </summary>
	public void AntiRollUpdate(){
		if (mainMenuScript.isPolice) {
			if(PlayerPrefs.GetInt("Vehicle "+mainMenuScript.vehicleCounter + "Police") > 0){
				if(PlayerPrefs.GetFloat("AntiRollBar"+mainMenuScript.vehicleCounter + "Police")<1){		//Check if Vehicle already updated or Not
					if (PlayerPrefs.GetInt ("Cash") >= antiRollPrice) {		//Check enough money
						PlayerPrefs.SetFloat("AntiRoll"+mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("AntiRoll"+mainMenuScript.vehicleCounter + "Police") + AntiRoll);
						PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - antiRollPrice);		//Deduct Money
						txtCash.text = "Cash $" + PlayerPrefs.GetInt ("Cash");		//Show Remaining Cash

						PlayerPrefs.SetFloat("AntiRollBar"+mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("AntiRollBar"+mainMenuScript.vehicleCounter + "Police")+0.25f);
						setBars();		//Update UI
					}
				}

			} 
		}
		else {
			if(PlayerPrefs.GetInt("Vehicle "+mainMenuScript.vehicleCounter + "Thief") > 0){
				if(PlayerPrefs.GetFloat("AntiRollBar"+mainMenuScript.vehicleCounter + "Thief")<1){		//Check if Vehicle already updated or Not
					if (PlayerPrefs.GetInt ("Cash") >= antiRollPrice) {		//Check enough money
						PlayerPrefs.SetFloat("AntiRoll"+mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("AntiRoll"+mainMenuScript.vehicleCounter + "Thief") + AntiRoll);
						PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - antiRollPrice);		//Deduct Money
						txtCash.text = "Cash $" + PlayerPrefs.GetInt ("Cash");		//Show Remaining Cash

						PlayerPrefs.SetFloat("AntiRollBar"+mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("AntiRollBar"+mainMenuScript.vehicleCounter + "Thief")+0.25f);
						setBars();		//Update UI
					}
				}
			}
		}
		txtCash.text = "Cash $" + PlayerPrefs.GetInt("Cash");
	}

	/// <summary>
	/// Same purchase flow for the two brake stats, with its level stored under the brakeBar key.
	/// </summary>
	public void BrakesUpdate(){
		if (mainMenuScript.isPolice) {
			if(PlayerPrefs.GetInt("Vehicle "+mainMenuScript.vehicleCounter + "Police") > 0){
				if(PlayerPrefs.GetFloat("brakeBar"+mainMenuScript.vehicleCounter + "Police")<1){		//Check if Vehicle already updated or Not
					if (PlayerPrefs.GetInt ("Cash") >= brakesPrice) {		//Check enough money
						PlayerPrefs.SetFloat ("MaxBrakeForce" + mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("MaxBrakeForce" + mainMenuScript.vehicleCounter+"Police") + MaxBrakeForce);
						PlayerPrefs.SetFloat ("BrakeForceToMaxSlip" + mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("BrakeForceToMaxSlip" + mainMenuScript.vehicleCounter+"Police") + BrakeForceToMaxSlip);
						PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - brakesPrice);		//Deduct Money
						txtCash.text = "Cash $" + PlayerPrefs.GetInt ("Cash");		//Show Remaining Cash

						PlayerPrefs.SetFloat("brakeBar"+mainMenuScript.vehicleCounter + "Police", PlayerPrefs.GetFloat("brakeBar"+mainMenuScript.vehicleCounter + "Police")+0.25f);
						setBars();		//Update UI
					}
				}
			}
			else{

			}
		} 
		else {
			if(PlayerPrefs.GetInt("Vehicle "+mainMenuScript.vehicleCounter + "Thief") > 0){
				if(PlayerPrefs.GetFloat("brakeBar"+mainMenuScript.vehicleCounter + "Thief")<1){		//Check if Vehicle already updated or Not
					if (PlayerPrefs.GetInt ("Cash") >= brakesPrice) {		//Check enough money
						PlayerPrefs.SetFloat ("MaxBrakeForce" + mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("MaxBrakeForce" + mainMenuScript.vehicleCounter+"Thief") + MaxBrakeForce);
						PlayerPrefs.SetFloat ("BrakeForceToMaxSlip" + mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("BrakeForceToMaxSlip" + mainMenuScript.vehicleCounter+"Thief") + BrakeForceToMaxSlip);
						PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - brakesPrice);		//Deduct Money
						txtCash.text = "Cash $" + PlayerPrefs.GetInt ("Cash");		//Show Remaining Cash

						PlayerPrefs.SetFloat("brakeBar"+mainMenuScript.vehicleCounter + "Thief", PlayerPrefs.GetFloat("brakeBar"+mainMenuScript.vehicleCounter + "Thief")+0.25f);
						setBars();		//Update UI
					}
				}
			}
			else{

			}
		}
		txtCash.text = "Cash $" + PlayerPrefs.GetInt("Cash");
	}

	/// <summary>
	/// Flags the shop as open on mainMenuScript before swapping panels; the bars are redrawn on
	/// each show because vehicleCounter or isPolice may have changed since the last draw.
	/// </summary>
	public void showModifyPanel(){
		mainMenuScript.isModify = true;
		modifyPanel.SetActive (true);
		MainMenuPanel.SetActive (false);
		setBars ();
	}
	/// <summary>
	/// Only swaps panels and clears the flag; there is nothing to save here because each purchase
	/// was already written to PlayerPrefs when it was made.
	/// </summary>
	public void hideModifyPanel(){
		mainMenuScript.isModify = false;
		modifyPanel.SetActive (false);
		MainMenuPanel.SetActive (true);
	}

	/// <summary>
	/// Seeds the starting stats so that later purchases add onto a base value instead of onto 0.
	/// </summary>
	public void initialize(){

		// Seeds vehicle indices 0, 1 and 2 only, on both sides; a vehicleCounter of 3 or more
		// finds no seeded stats, and they read as 0.
		for (int i = 0; i < 3; i++) {			
			// The initialization flag makes this run once per index and side across sessions;
			// without it, every Start would add the ini values again and the stats would grow on
			// each launch.
			if (!PlayerPrefs.HasKey ("initialization"+i+"Police")) {
				// Adds rather than sets: on a fresh save the key reads 0, so the result equals the
				// ini value, but a stat key written before the flag existed keeps its value and
				// gains the ini value on top.
				PlayerPrefs.SetFloat ("MaxDriveSlip" + i + "Police", PlayerPrefs.GetFloat("MaxDriveSlip" + i + "Police") + iniMaxDriveSlip);
				PlayerPrefs.SetFloat ("DriveForceToMaxSlip" + i + "Police", PlayerPrefs.GetFloat("DriveForceToMaxSlip" + i + "Police") + iniDriveForceToMaxSlip);
				PlayerPrefs.SetFloat ("ForceCurveShape" + i + "Police", PlayerPrefs.GetFloat ("ForceCurveShape" + i + "Police") + iniForceCurveShape);
				PlayerPrefs.SetFloat ("MaxDriveForce" + i + "Police", PlayerPrefs.GetFloat ("MaxDriveForce" + i + "Police") + iniMaxDriveForce);

				PlayerPrefs.SetFloat ("TireFriction" + i + "Police", PlayerPrefs.GetFloat ("TireFriction" + i + "Police") + iniTireFriction);
				PlayerPrefs.SetFloat ("MaxSpeedForward" + i + "Police", PlayerPrefs.GetFloat ("MaxSpeedForward" + i + "Police") + iniMaxSpeedForward);
				PlayerPrefs.SetFloat ("MaxSpeedReverse" + i + "Police", PlayerPrefs.GetFloat ("MaxSpeedReverse" + i + "Police") + iniMaxSpeedReverse);
				PlayerPrefs.SetFloat ("AntiRoll" + i + "Police", PlayerPrefs.GetFloat ("AntiRoll" + i + "Police") + iniAntiRoll);
				PlayerPrefs.SetFloat ("MaxBrakeForce" + i + "Police", PlayerPrefs.GetFloat ("MaxBrakeForce" + i + "Police") + iniMaxBrakeForce);
				PlayerPrefs.SetFloat ("BrakeForceToMaxSlip" + i + "Police", PlayerPrefs.GetFloat ("BrakeForceToMaxSlip" + i + "Police") + iniBrakeForceToMaxSlip);
				// Written after all ten stats; only the key's presence is checked, not its value
				// of 1.
				PlayerPrefs.SetInt ("initialization" + i + "Police", 1);
			}
			// Same seeding for the Thief side, with its own flag, so either side can be seeded
			// without the other.
			if (!PlayerPrefs.HasKey ("initialization"+i+"Thief")) {
				PlayerPrefs.SetFloat ("MaxDriveSlip" + i + "Thief", PlayerPrefs.GetFloat("MaxDriveSlip" + i + "Thief") + iniMaxDriveSlip);
				PlayerPrefs.SetFloat ("DriveForceToMaxSlip" + i + "Thief", PlayerPrefs.GetFloat("DriveForceToMaxSlip" + i + "Thief") + iniDriveForceToMaxSlip);
				PlayerPrefs.SetFloat ("ForceCurveShape" + i + "Thief", PlayerPrefs.GetFloat ("ForceCurveShape" + i + "Thief") + iniForceCurveShape);
				PlayerPrefs.SetFloat ("MaxDriveForce" + i + "Thief", PlayerPrefs.GetFloat ("MaxDriveForce" + i + "Thief") + iniMaxDriveForce);

				PlayerPrefs.SetFloat ("TireFriction" + i + "Thief", PlayerPrefs.GetFloat ("TireFriction" + i + "Thief") + iniTireFriction);
				PlayerPrefs.SetFloat ("MaxSpeedForward" + i + "Thief", PlayerPrefs.GetFloat ("MaxSpeedForward" + i + "Thief") + iniMaxSpeedForward);
				PlayerPrefs.SetFloat ("MaxSpeedReverse" + i + "Thief", PlayerPrefs.GetFloat ("MaxSpeedReverse" + i + "Thief") + iniMaxSpeedReverse);
				PlayerPrefs.SetFloat ("AntiRoll" + i + "Thief", PlayerPrefs.GetFloat ("AntiRoll" + i + "Thief") + iniAntiRoll);
				PlayerPrefs.SetFloat ("MaxBrakeForce" + i + "Thief", PlayerPrefs.GetFloat ("MaxBrakeForce" + i + "Thief") + iniMaxBrakeForce);
				PlayerPrefs.SetFloat ("BrakeForceToMaxSlip" + i + "Thief", PlayerPrefs.GetFloat ("BrakeForceToMaxSlip" + i + "Thief") + iniBrakeForceToMaxSlip);
				PlayerPrefs.SetInt ("initialization" + i + "Thief", 1);
			}
		}
	}

	/// <summary>
	/// Wipes every key, including Cash, ownership, levels and the initialization flags; the stats
	/// are seeded again only when initialize next runs, for example on the next Start.
	/// </summary>
	public void deleteall(){
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Reads the four level keys for the selected vehicle and side; missing keys read 0 and show
	/// empty bars, and a fully upgraded system reads 1, a full bar.
	/// </summary>
	public void setBars(){
		if (mainMenuScript.isPolice) {
			moterBar.fillAmount = PlayerPrefs.GetFloat ("moterBar" + mainMenuScript.vehicleCounter + "Police");
			acceBar.fillAmount = PlayerPrefs.GetFloat ("acceBar" + mainMenuScript.vehicleCounter + "Police");
			brakeBar.fillAmount = PlayerPrefs.GetFloat ("brakeBar" + mainMenuScript.vehicleCounter + "Police");
			AntiRollBar.fillAmount = PlayerPrefs.GetFloat ("AntiRollBar" + mainMenuScript.vehicleCounter + "Police");
		}
		else {
			moterBar.fillAmount = PlayerPrefs.GetFloat ("moterBar" + mainMenuScript.vehicleCounter + "Thief");
			acceBar.fillAmount = PlayerPrefs.GetFloat ("acceBar" + mainMenuScript.vehicleCounter + "Thief");
			brakeBar.fillAmount = PlayerPrefs.GetFloat ("brakeBar" + mainMenuScript.vehicleCounter + "Thief");
			AntiRollBar.fillAmount = PlayerPrefs.GetFloat ("AntiRollBar" + mainMenuScript.vehicleCounter + "Thief");
		}
		// Also refreshes the cash text, so Start and showModifyPanel get an up-to-date balance
		// along with the bars.
		txtCash.text = "Cash $" + PlayerPrefs.GetInt("Cash");
	}
}
