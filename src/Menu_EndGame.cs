/*
 * End-of-game panel, shared by the game-over case (the player lost) and the game-completed case
 * (all levels finished). It closes itself on Awake and stays hidden until ShowGameOver or
 * ShowGameEnd opens it. Both of those record the score first and then pick the title colour and
 * which retry button is shown. SaveScore keeps the best result in HSGameData, posts it to the "HS"
 * leaderboard, and is also called by Menu_EndLevel when the player exits.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Bitverse.Unity.Gui;

public class Menu_EndGame : BaseGUIMenu
{
   public static Menu_EndGame current;
   public BitControl title, btn_lb, btn_restart,btn_again, btn_exit,score,old_score,best_score;

   protected override void OnAwake()
   {
      current = this;
      this.Close();
   }

   protected override void OnStart()
   {
      this.AddClick(btn_lb, Lb_Click);
      this.AddClick(btn_restart, Restart_Click);
      this.AddClick(btn_again, Again_Click);
      this.AddClick(btn_exit,Exit_Click);

      // For players who own the no-ads product, the second caption line of the retry button is
      // hidden and the first is centred.
      if (ShopData.current.product_noads == 1)
      {
         btn_again.FindControl("text 1").CenterVertical = true;
         btn_again.FindControl("text 2").Visible = false;
      }
   }

   protected override void OnShow()
   {
      JQ.Fade(GetControl("panel"), 0, 1, 0.5f);
   }

   private void Lb_Click(object sender, MouseEventArgs e)
   {
      Board.ShowLeaderboard("HS");
   }

   private void Restart_Click(object sender, MouseEventArgs e)
   {
      SceneManager.LoadScene("stadium");

   }

   private void Again_Click(object sender, MouseEventArgs e)
   {
      // Restart happens only in the video's completion callback. Its argument is ignored, so any
      // completion restarts the level.
      Ads.ShowVideo(AdsZone.rewardedVideo, a => { Close(); Game.current.RestartLevel(); });
   }

   private void Exit_Click(object sender, MouseEventArgs e)
   {
      SceneManager.LoadScene("menu");
   }

   public void ShowGameOver()
   {
      this.Show();

      this.UpdateStat();

      title.SetColor(Color.red);
      title.FindControl("text").Text = "Game Over";

      btn_restart.Visible = false;
      btn_again.Visible = true;
   }

   public void ShowGameEnd()
   {
      this.Show();

      this.UpdateStat();

      title.SetColor(Trans.MakeColor(20, 110, 0));
      title.FindControl("text").Text = "Game Completed";

      btn_restart.Visible = true;
      btn_again.Visible = false;
   }

   private void UpdateStat()
   {
      // The previous best is read before SaveScore can overwrite it, so "Old Score" shows the best
      // as it was before this run.
      int old = HSGameData.current.score;

      SaveScore();

      score.Text = "Score : " + Level.current.score + " P";
      old_score.Text = "Old Score : " + old + " P";
      best_score.Text = "Best Score : " + HSGameData.current.score + " P";
   }

   public void SaveScore()
   {
      // A new best needs a higher score, or an equal score reached at a higher level. Example:
      // stored best 500 at level 3, current run 500 at level 4, gives a saved level of 4 and a
      // post to the leaderboard; a tie at level 3 or lower is ignored.
      if (Level.current.score > HSGameData.current.score ||
         (Level.current.score == HSGameData.current.score && Level.current.num > HSGameData.current.level))
      {
         HSGameData.current.level = Level.current.num;
         HSGameData.current.score = Level.current.score;

         HSGameData.Save();

         Board.PostScore("HS", Level.current.score);
      }
   }
}
