/*
 * Lets the user pick a dictionary language from a fixed list and applies it only after
 * confirmation. Each list row is a JavaDictionary bound by a SimpleAdapter. The chosen row is
 * shown by switching its img_chk drawable, and that row's line1 text is kept in
 * m_SelectedCurrentLanguage. OK, Back and the back key all go through ConfirmFinish. If nothing
 * changed, ConfirmFinish closes with Canceled; otherwise it asks before calling ChangeLanguage and
 * SaveSettings and returning FirstUser. The Cancel button closes right away with Canceled.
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
public class SetLanguageActivity : ListActivity
{
    private SimpleAdapter? mAdapter;
	
    /// <summary>
    /// Holds the line1 text of the chosen row. It starts as MyData's current language, so that
    /// value must equal one of the line1 texts for any row to appear checked.
    /// </summary>
    private string? m_SelectedCurrentLanguage;

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        SetContentView(Resource.Layout.listselection);

        //Setup Buttons and initial value.
        Button? ok = FindViewById<Button>(Resource.Id.btnOK);        
        if (ok != null)
        {
            ok.Focusable = true;
            ok.RequestFocus(); //The List should get focused after startup.
            ok.Click += delegate { OnLanguageOK(null); };
        }

        Button? cancel = FindViewById<Button>(Resource.Id.btnCancel);
        if (cancel != null)
        {
            cancel.Click += delegate { OnLanguageCancel(null); };
        }

        //Initialize choices
        IList<IDictionary<string, object>> data = new List<IDictionary<string, object>>();
        MyData pData = MyData.Instance();
        // The selection starts equal to the current language, so leaving without a click counts as
        // no change.
        m_SelectedCurrentLanguage = pData.m_currentLanguage;


        // line1 is both the shown title and the value compared with m_currentLanguage and passed
        // to ChangeLanguage, so editing a title also changes the language value.
        var t1 = new JavaDictionary<string, object>();
        t1.Add("line1", "Swedish (grundform)");
        t1.Add("line2", "Grundformer");
        t1.Add("img", Resource.Drawable.sv_40);
        t1.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t1);

        var t2 = new JavaDictionary<string, object>();
        t2.Add("line1", "Swedish (böjningar)");
        t2.Add("line2", "Inkl. böjda ord");
        t2.Add("img", Resource.Drawable.sv_40);
        t2.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t2);
        
        var t3 = new JavaDictionary<string, object>();
        t3.Add("line1", "English (SOWPODS)");
        t3.Add("line2", "Sowpods");
        t3.Add("img", Resource.Drawable.en_40);
        t3.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t3);
        
        var t4 = new JavaDictionary<string, object>();
        t4.Add("line1", "English (TWL)");
        t4.Add("line2", "TWL");
        t4.Add("img", Resource.Drawable.en_40);
        t4.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t4);
        
        var t5 = new JavaDictionary<string, object>();
        t5.Add("line1", "Spanish");
        // Entries without a subtitle bind an empty second line.
        t5.Add("line2", "");
        t5.Add("img", Resource.Drawable.es_40);
        t5.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t5);

        var t6 = new JavaDictionary<string, object>();
        t6.Add("line1", "Dutch");
        t6.Add("line2", "");
        t6.Add("img", Resource.Drawable.nl_40);
        t6.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t6);

        var t7 = new JavaDictionary<string, object>();
        t7.Add("line1", "Danish");
        t7.Add("line2", "");
        t7.Add("img", Resource.Drawable.da_40);
        t7.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t7);

        var t8 = new JavaDictionary<string, object>();
        t8.Add("line1", "Norwegian");
        t8.Add("line2", "");
        t8.Add("img", Resource.Drawable.no_40);
        t8.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t8);

        var t9 = new JavaDictionary<string, object>();
        t9.Add("line1", "German");
        t9.Add("line2", "");
        t9.Add("img", Resource.Drawable.de_40);
        t9.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t9);

        var t10 = new JavaDictionary<string, object>();
        t10.Add("line1", "Italian");
        t10.Add("line2", "");
        t10.Add("img", Resource.Drawable.it_40);
        t10.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t10);

        var t11 = new JavaDictionary<string, object>();
        t11.Add("line1", "French");
        t11.Add("line2", "");
        t11.Add("img", Resource.Drawable.fr_40);
        t11.Add("img_chk", Resource.Drawable.checkbox);
        data.Add(t11);

        // Keys and view ids are paired by position: line1 to line_a, line2 to line_b, img to iv
        // and img_chk to iv_chk.
        mAdapter = new SimpleAdapter(this, data, Resource.Layout.listselection_item,
            new string[] { "line1", "line2", "img", "img_chk" },
            new int[] { Resource.Id.line_a, Resource.Id.line_b, Resource.Id.iv, Resource.Id.iv_chk } );

        ListAdapter = mAdapter;

        // Marks the row whose line1 equals the current language. If no row matches, no row is
        // checked.
        CheckCell(m_SelectedCurrentLanguage);

     } // protected override void OnCreate

    protected override void OnListItemClick(ListView parent, View? view, int position, long id)
    {
        // The check mark moves at once, but MyData is not changed until ConfirmFinish confirms.
        CheckCell(position);

        // JavaCast wraps the row map held by the adapter, so line1 read here is the same text the
        // row shows.
        var val = parent.GetItemAtPosition(position).JavaCast<JavaDictionary<string, object>>();
        if (val != null)
        {
            string? lang = val["line1"] as string;
            if (lang != null)
                m_SelectedCurrentLanguage = lang;
        }
    }


    /// <summary>
    /// Gives the row at position id the selected drawable and clears all the others, then makes the
    /// adapter rebind. An out-of-range id clears every row.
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
    /// Works like the position overload but matches on line1 text. A null or unknown name clears
    /// every row.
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
                // lang1.Equals(null) is false, so a null language never checks a row.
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

    public void OnLanguageOK(View? v)
    {
        ConfirmFinish(false);
    }

    public void OnLanguageCancel(View? v)
    {
        // Discards the choice without asking.
        SetResult(Result.Canceled);

        Finish();
    }

    public override bool OnKeyDown(Keycode keyCode, KeyEvent? e)
    {

        // Back is routed through ConfirmFinish with true, so cancelling the dialog still closes
        // the screen. Returning true marks the key as handled.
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

    /// <summary>
    /// bCancelWillClose decides what the dialog's Cancel does. When called from OK (false), the
    /// screen stays open for another choice. When called from Back (true), it closes with Result.Ok
    /// without applying the change.
    /// </summary>
    public void ConfirmFinish(bool bCancelWillClose)
    {
        MyData pData = MyData.Instance();
        // An unchanged language closes at once with Canceled and shows no dialog.
        if (pData.m_currentLanguage == m_SelectedCurrentLanguage)
        {
            SetResult(Result.Canceled);

            Finish();
            return;
        }

        // Set message/dialog
        var alertDialog = new AlertDialog.Builder(this).Create();
        alertDialog.SetMessage("Changing language  will end the current game.");
        alertDialog.SetButton("Ok", (sender, args) => {
                // Only the Ok path changes MyData. It switches the language, saves the settings,
                // then returns FirstUser so the caller can tell that a change was made.
                pData.ChangeLanguage(m_SelectedCurrentLanguage!); //Change dictionary etc.
                pData.SaveSettings();

                //Tell the caller of the activity that the settings has been changed
                SetResult(Result.FirstUser);

                Finish();
            });
            alertDialog.SetButton2("Cancel", (sender, args) => { 
                if (bCancelWillClose)
                {
                    SetResult(Result.Ok);
                    Finish();
                }
            });
            // Show returns at once, and the activity stays open until a button handler calls
            // Finish.
            alertDialog.Show();
    }
    
}
