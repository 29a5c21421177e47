/*
 * Sells a single remove-ads product. The buy button is enabled only while `product_noads` is 0,
 * and the price comes from the store once Purchaser is initialized, otherwise a dash placeholder
 * shows. Next clears the saved showMenu flag the first time and returns to the main menu.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_Shop : BaseGUIMenu
{

	public static Menu_Shop current;

	public BitControl btn_buyNoAds;
	public BitControl text_noAdsPrice;

	protected override void OnAwake()
	{
		current = this;
		Close();
	}

	protected override void OnStart()
	{
		btn_buyNoAds.MouseClick += BuyNoAds_Click;
	}

	protected override void OnShow()
	{
		Board.HidePanel();
		NavBar.Show(this, NavButton.next, "back", "next");

		UpdateButtons();
		UpdatePrices();
	}

	public override void OnNextClick()
	{
		if (ShopData.current.showMenu)
		{
			ShopData.current.showMenu = false;
			ShopData.Save();
		}

		Menu.Show(Menu_Ana.current, 0);
	}

	void BuyNoAds_Click(object sender, MouseEventArgs e)
	{
		// This repeats the button's enabled check, so a click can't start a second purchase once
		// the product is recorded.
		if (ShopData.current.product_noads == 0)
		{
			Purchaser.current.BuyNoAds();
		}
	}

	public void UpdateButtons()
	{
		btn_buyNoAds.Enabled = ShopData.current.product_noads == 0;
	}

	public void UpdatePrices()
	{
		string priceNoAds = "- - - ";

		if (Purchaser.IsInitialized())
		{
			var product_noads = Purchaser.store.products.WithID(Purchaser.product_noads);
			if (product_noads != null)
			{
				// The price is the store's localized price followed by its ISO currency code.
				priceNoAds = product_noads.metadata.localizedPrice + " " + product_noads.metadata.isoCurrencyCode;
			}
		}

		text_noAdsPrice.Text = priceNoAds;

	}
}
