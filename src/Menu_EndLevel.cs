/*
 * Panel shown between levels, hidden from Awake until opened elsewhere. Next continues to the
 * following level, Again restarts the current level after a rewarded video, and Exit records the
 * score through Menu_EndGame and returns to the menu scene.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Menu_EndLevel : BaseGUIMenu
{
   public static Menu_EndLevel current;
   public BitControl btn_next, btn_again,btn_exit;



   protected override void OnAwake()
   {
      current = this;
      this.Close();
   }

   protected override void OnStart()
   {
      this.AddClick(btn_next, Next_Click);
      this.AddClick(btn_again, Again_Click);
      this.AddClick(btn_exit, Exit_Click);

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

   private void Next_Click(object sender, MouseEventArgs e)
   {
      // The panel closes before NextLevel runs, so it is not left over the new level.
      this.Close();

      Game.current.NextLevel();
   }

   private void Again_Click(object sender, MouseEventArgs e)
   {
      Ads.ShowVideo(AdsZone.rewardedVideo, a => { Close(); Game.current.RestartLevel(); });
   }

   private void Exit_Click(object sender, MouseEventArgs e)
   {
      // Depends on Menu_EndGame.current having been assigned in its Awake. Without this call, an
      // exit between levels would not update the best score.
      Menu_EndGame.current.SaveScore();

      SceneManager.LoadScene("menu");
   }
}
