/*
 * Works like the language picker but for difficulty, with four fixed rows. The choice is kept both
 * as a level constant and as its row text, and explicit string comparisons in OnCreate and
 * OnListItemClick map one to the other. ConfirmFinish compares the constant with MyData's level
 * and, after confirmation, passes the text to ChangeLevel.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using WordDominator.Core;

namespace WordDominator;

[Activity (Label = "@string/app_name")]
public class SetLevelActivity : ListActivity
{
	private SimpleAdapter? mAdapter;

	/// <summary>
	/// The level constant that ConfirmFinish compares with m_difficultyLevel.
	/// </summary>
	private int m_SelectedCurrentLevel;
	/// <summary>
	/// Row text for the same level. It is used to find the checked row and is passed to
	/// ChangeLevel.
	/// </summary>
	private string? m_SelectedCurrentLevelStr;

	protected override void OnCreate (Bundle? savedInstanceState)
	{
		base.OnCreate (savedInstanceState);

		SetContentView(Resource.Layout.listselection);
		
		//Setup Buttons and initial value.
		Button? ok = FindViewById<Button>(Resource.Id.btnOK);		
		if (ok != null)
		{
			ok.Focusable=true;
			ok.RequestFocus(); //The List should get focused after startup.
			ok.Click += delegate { OnLevelOK(null); };
		}

		Button? cancel = FindViewById<Button>(Resource.Id.btnCancel);
		if (cancel != null)
		{
			cancel.Click += delegate { OnLevelCancel(null); };
		}

		//Initialize choices
		IList<IDictionary<string,object>> data = new List<IDictionary<string,object>> ();
		MyData pData = MyData.Instance();
		m_SelectedCurrentLevel = pData.m_difficultyLevel;
		// Maps the stored constant to its row title. This mapping must stay in step with the one
		// in OnListItemClick.
		if (m_SelectedCurrentLevel == Const.LEVEL_EASY)
			m_SelectedCurrentLevelStr = "Easy";
		else if (m_SelectedCurrentLevel == Const.LEVEL_MEDIUM)
			m_SelectedCurrentLevelStr = "Medium";
		else if (m_SelectedCurrentLevel == Const.LEVEL_HARD)
			m_SelectedCurrentLevelStr = "Hard";
		else if (m_SelectedCurrentLevel == Const.LEVEL_EXTREME)
			m_SelectedCurrentLevelStr = "Extreme";
		else
		{
			// An unknown stored level shows as Extreme. Because the constant is also changed,
			// ConfirmFinish then sees a difference and asks even if the user picks nothing.
			m_SelectedCurrentLevel = Const.LEVEL_EXTREME;
			m_SelectedCurrentLevelStr = "Extreme";
		}


		var t1 = new JavaDictionary<string, object>();
		t1.Add ("line1", "Easy");
		t1.Add ("line2", " ");
		// Levels have no icon of their own, so the img slot reuses the plain checkbox drawable.
		t1.Add ("img", Resource.Drawable.checkbox);
		t1.Add ("img_chk", Resource.Drawable.checkbox);
		data.Add (t1);

		var t2 = new JavaDictionary<string, object>();
		t2.Add ("line1", "Medium");
		t2.Add ("line2", " ");
		t2.Add ("img", Resource.Drawable.checkbox);
		t2.Add ("img_chk", Resource.Drawable.checkbox);
		data.Add (t2);
		
		var t3 = new JavaDictionary<string, object>();
		t3.Add ("line1", "Hard");
		t3.Add ("line2", " ");
		t3.Add ("img", Resource.Drawable.checkbox);
		t3.Add ("img_chk", Resource.Drawable.checkbox);
		data.Add (t3);
		
		var t4 = new JavaDictionary<string, object>();
		t4.Add ("line1", "Extreme");
		t4.Add ("line2", " ");
		t4.Add ("img", Resource.Drawable.checkbox);
		t4.Add ("img_chk", Resource.Drawable.checkbox);
		data.Add (t4);
		
		// Uses the same row layout and key-to-view pairing as the language list.
		mAdapter = new SimpleAdapter(this, data, Resource.Layout.listselection_item,
			new string[] { "line1", "line2", "img", "img_chk" },
			new int[] {Resource.Id.line_a, Resource.Id.line_b, Resource.Id.iv, Resource.Id.iv_chk });

		ListAdapter = mAdapter;

		// The initial check is found by text, since the rows hold no level constants.
		CheckCell(m_SelectedCurrentLevelStr);
	 }

	protected override void OnListItemClick(ListView parent, View? view, int position, long id)
	{
		// Only the check mark and the local fields change here. MyData waits for ConfirmFinish.
		CheckCell(position);

		var val = parent.GetItemAtPosition(position).JavaCast<JavaDictionary<string, object>>();
		if (val != null)
		{
			string? level = val["line1"] as string;
			if (level != null)
			{
				m_SelectedCurrentLevelStr = level;
				// Converts the row text back to its constant. Text that matches no branch would
				// update the string but leave the constant as it was.
				if (m_SelectedCurrentLevelStr.Equals("Easy"))
					m_SelectedCurrentLevel = Const.LEVEL_EASY;
				else if (m_SelectedCurrentLevelStr.Equals("Medium"))
					m_SelectedCurrentLevel = Const.LEVEL_MEDIUM;
				else if (m_SelectedCurrentLevelStr.Equals("Hard"))
					m_SelectedCurrentLevel = Const.LEVEL_HARD;
				else if (m_SelectedCurrentLevelStr.Equals("Extreme"))
					m_SelectedCurrentLevel = Const.LEVEL_EXTREME;
			}
		}
	}

	/// <summary>
	/// Gives the row at position id the selected drawable and clears the others. An out-of-range id
	/// clears every row.
	/// </summary>
	public void CheckCell(int id)
	{
		var lvw = ListView;
		int count = lvw.Count;
		for (int i = 0; i < count; ++i)
		{
			var val = lvw.GetItemAtPosition(i).JavaCast<JavaDictionary<string, object>>();
			if (val != null)
			{
				if (i == id)
					val["img_chk"] = Resource.Drawable.checkbox_sel;
				else
					val["img_chk"] = Resource.Drawable.checkbox;
			}
		}
		mAdapter?.NotifyDataSetChanged();
	}

	/// <summary>
	/// Matches on line1 text. A null or unknown name leaves every row unchecked.
	/// </summary>
	public void CheckCell(string? lang)
	{
		var lvw = ListView;
		int count = lvw.Count;
		for (int i = 0; i < count; ++i)
		{
			var val = lvw.GetItemAtPosition(i).JavaCast<JavaDictionary<string, object>>();
			if (val != null)
			{
				bool set = false;
				if (val["line1"] is string lang1 && lang1.Equals(lang))
					set = true;
				if (set)
					val["img_chk"] = Resource.Drawable.checkbox_sel;
				else
					val["img_chk"] = Resource.Drawable.checkbox;
			}
		}
		mAdapter?.NotifyDataSetChanged();
	}

	public void OnLevelOK(Android.Views.View? v)
	{
		ConfirmFinish(false);
	}

	public void OnLevelCancel(Android.Views.View? v)
	{
		// Discards the choice without asking.
		SetResult(Result.Canceled);

		Finish();
	}

	/*
	Called when a key was pressed down and not handled by any of the views
	inside of the activity. So, for example, key presses while the cursor is
	inside a TextView will not trigger the event (unless it is a navigation
	to another object) because TextView handles its own key presses.
	 */
	public override bool OnKeyDown(Keycode keyCode, KeyEvent? e)
	{
		// Back is routed through ConfirmFinish with true, so cancelling the dialog also closes the
		// screen.
		if (keyCode == Keycode.Back)
		{
			ConfirmFinish(true);
			return true;
		}

		return base.OnKeyDown(keyCode, e);
	}

	public override void OnBackPressed()
	{
		ConfirmFinish(true);
	}

	public void ConfirmFinish(bool bCancelWillClose)
	{
		MyData pData = MyData.Instance();
		// An unchanged level closes at once with Canceled and shows no dialog.
		if (pData.m_difficultyLevel == m_SelectedCurrentLevel)
		{
			SetResult(Result.Canceled);

			Finish();
			return;
		}

		// Set message/dialog
		var alertDialog = new AlertDialog.Builder(this).Create();
		alertDialog.SetMessage("Changing level will end the current game.");
		alertDialog.SetButton("Ok", (sender, args) => {
			// ChangeLevel receives the row text, not the constant, and only this Ok path changes
			// MyData and returns FirstUser.
			pData.ChangeLevel(m_SelectedCurrentLevelStr!); //Change dictionary etc.
			pData.SaveSettings();

			//Tell the caller of the activity that the settings has been changed
			SetResult(Result.FirstUser);

			Finish();
		});
		alertDialog.SetButton2("Cancel", (sender, args) => { 
			// Called from OK, Cancel keeps the screen open. Called from Back, it closes with
			// Result.Ok and the level unchanged.
			if (bCancelWillClose)
			{
				SetResult(Result.Ok);
				Finish();
			}
		});
		// Show returns at once, and a button handler later decides whether to call Finish.
		alertDialog.Show();
	}

}
