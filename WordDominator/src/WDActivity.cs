using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Gms.Ads;
using Com.Google.Android.Gms.Ads.Initialization;
using Microsoft.Maui.ApplicationModel;
using WordDominator.Core;
using System;

namespace WordDominator;

/// <summary>
/// The main screen: the board, the rack, the scores and the buttons. It starts the app, resumes
/// the saved game or deals a new one, joins the board and the rack through the drag controller,
/// and plays the player's moves and the computer's replies.
/// </summary>
[Activity(Label = "@string/app_name", MainLauncher = true)]
public class WDActivity : Activity
{
    private const int REQUEST_LANGUAGE = 1;
    private const int REQUEST_LEVEL = 2;

    private static Context? sAppContext;
    private DragController? mDragController;
    private BoardView? mBoardView;
    private RackView? mRackView;

    public static Context getAppContext()
    {
        return sAppContext!;
    }

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        Platform.Init(this, savedInstanceState);
        sAppContext = ApplicationContext;
        // The dictionary and the tile images are loaded by MyData's constructor, through these.
        NativePluggers.InitCallbacks(this);
        MyData pData = MyData.Instance();

        SetContentView(Resource.Layout.main);
        if (!pData.LoadGame())
            pData.NewGame();

        mBoardView = FindViewById<BoardView>(Resource.Id.board_view)!;
        mRackView = FindViewById<RackView>(Resource.Id.rack_view)!;
        mDragController = new DragController(FindViewById<DragView>(Resource.Id.drag_view)!);
        mBoardView.setDragController(mDragController);
        mRackView.setDragController(mDragController);
        mDragController.addDropTarget(mBoardView);
        mDragController.addDropTarget(mRackView);

        OnClick(Resource.Id.btnPlay, OnPlay);
        OnClick(Resource.Id.btnPass, () => { if (pData.bGamePlayable) PassTurn(); });
        OnClick(Resource.Id.btnClear, () => { pData.ClearMove(); Redraw(); });
        OnClick(Resource.Id.btnNew, StartNewGame);
        OnClick(Resource.Id.btnLanguage, () => StartActivityForResult(typeof(SetLanguageActivity), REQUEST_LANGUAGE));
        OnClick(Resource.Id.btnLevel, () => StartActivityForResult(typeof(SetLevelActivity), REQUEST_LEVEL));
        OnClick(Resource.Id.btnNoAd, () => StartActivity(typeof(NoAdActivity)));
        Redraw();

        if (CoreGlobal.UseAds)
        {
            MobileAds.Initialize(this, new AdsListener());
            LoadAd();
        }
    }

    private void OnClick(int id, Action action)
    {
        Button? button = FindViewById<Button>(id);
        if (button != null)
            button.Click += delegate { action(); };
    }

    private async void LoadAd()
    {
        await CoreGlobal.WaitForAdInitialization();
        FindViewById<AdView>(Resource.Id.adView)?.LoadAd(new AdRequest.Builder().Build());
    }

    private class AdsListener : Java.Lang.Object, IOnInitializationCompleteListener
    {
        public void OnInitializationComplete(IInitializationStatus status)
        {
            CoreGlobal.AdsInitialized = true;
        }
    }

    protected override void OnPause()
    {
        base.OnPause();
        // The tiles of an unfinished move go back to the rack, so that the saved rack holds them.
        MyData pData = MyData.Instance();
        pData.ClearMove();
        pData.SaveGame();
        pData.SaveSettings();
        Redraw();
    }

    /// <summary>
    /// The language and level screens answer FirstUser when the setting changed, which ends the
    /// current game.
    /// </summary>
    protected override void OnActivityResult(int requestCode, Result resultCode, Intent? data)
    {
        base.OnActivityResult(requestCode, resultCode, data);
        if (resultCode == Result.FirstUser)
            StartNewGame();
    }

    private void StartNewGame()
    {
        MyData.Instance().NewGame();
        MyData.Instance().SaveGame();
        Redraw();
    }

    /// <summary>
    /// While a drag is on, every touch goes to the drag controller.
    /// </summary>
    public override bool DispatchTouchEvent(MotionEvent? ev)
    {
        if (mDragController != null && ev != null)
        {
            if (mDragController.Dragging)
                return mDragController.onTouchEvent(ev);
            mDragController.onInterceptTouchEvent(ev);
        }
        return base.DispatchTouchEvent(ev);
    }

    private void OnPlay()
    {
        MyData pData = MyData.Instance();
        if (!pData.bGamePlayable)
            return;

        int result = pData.PlayMove(out string errmsg);
        if (result == 0)
        {
            ShowMessage(errmsg, PassTurn);
            return;
        }
        if (result < 0)
        {
            ShowMessage(errmsg.Length > 0 ? errmsg : "The word is not valid.", null);
            return;
        }

        Move played = new Move();
        played.Update(pData.mCurrentMove.Tiles, pData.mCurrentMove.score);
        pData.mCurrentMove.RemoveAll();
        pData.m_nBestWordScore = Math.Max(pData.m_nBestWordScore, played.score);
        string message = $"You played {pData.GetLongestMoveWord(played)} for {played.score} points.";
        EndTurn(message);
    }

    private void PassTurn()
    {
        MyData pData = MyData.Instance();
        pData.ClearMove();
        pData.Pass();
        EndTurn("You passed.");
    }

    /// <summary>
    /// The computer replies, unless the player's move ended the game.
    /// </summary>
    private void EndTurn(string message)
    {
        MyData pData = MyData.Instance();
        if (!pData.CheckGameOver())
        {
            Move? reply = pData.computerMove();
            pData.m_previousMove = reply;
            if (reply == null)
                message += "\nThe computer passes.";
            else
                message += $"\nThe computer played {pData.GetLongestMoveWord(reply)} for {reply.score} points.";
        }
        if (pData.CheckGameOver())
            message += "\n" + GameOver();
        pData.SaveGame();
        Redraw();
        ShowMessage(message, null);
    }

    /// <summary>
    /// Records the result at the current level in the statistics and ends play until a new game.
    /// </summary>
    private string GameOver()
    {
        MyData pData = MyData.Instance();
        pData.bGamePlayable = false;
        int diff = pData.m_myScore - pData.m_opponentScore;
        switch (pData.m_difficultyLevel)
        {
        case Const.LEVEL_EASY:
            if (diff > 0) pData.m_nWinsEasy++; else if (diff < 0) pData.m_nLossesEasy++; else pData.m_nDrawsEasy++;
            break;
        case Const.LEVEL_MEDIUM:
            if (diff > 0) pData.m_nWinsMedium++; else if (diff < 0) pData.m_nLossesMedium++; else pData.m_nDrawsMedium++;
            break;
        case Const.LEVEL_HARD:
            if (diff > 0) pData.m_nWinsHard++; else if (diff < 0) pData.m_nLossesHard++; else pData.m_nDrawsHard++;
            break;
        default:
            if (diff > 0) pData.m_nWinsExtreme++; else if (diff < 0) pData.m_nLossesExtreme++; else pData.m_nDrawsExtreme++;
            break;
        }
        pData.m_nBestGameScore = Math.Max(pData.m_nBestGameScore, pData.m_myScore);
        pData.SaveSettings();

        string result = diff > 0 ? "You won" : diff < 0 ? "The computer won" : "It is a draw";
        return $"Game over. {result}, {pData.m_myScore} to {pData.m_opponentScore}.";
    }

    /// <summary>
    /// A dialog with the message and Ok; with an action, also Cancel, and Ok runs the action.
    /// </summary>
    private void ShowMessage(string message, Action? onOk)
    {
        AlertDialog dialog = new AlertDialog.Builder(this).Create();
        dialog.SetMessage(message);
        dialog.SetButton("Ok", (sender, args) => onOk?.Invoke());
        if (onOk != null)
            dialog.SetButton2("Cancel", (sender, args) => { });
        dialog.Show();
    }

    private void Redraw()
    {
        MyData pData = MyData.Instance();
        mBoardView?.Invalidate();
        mRackView?.Invalidate();
        TextView? score = FindViewById<TextView>(Resource.Id.score_text);
        if (score != null)
            score.Text = $"You: {pData.m_myScore}  Computer: {pData.m_opponentScore}  Tiles left: {pData.CountTilesRemaining()}";
    }
}
