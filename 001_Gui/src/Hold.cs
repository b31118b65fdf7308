/*
 * The player's hold: an item list written to the protocol as container byte 1 and capped at 70
 * entries. It answers queries about held items, affordability, junk and free space. After every
 * change it runs auto-use and then broadcasts both the hold and its cubits.
 */
using Bigpoint.Core.Mvc.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;

public class Hold : ItemList
{
	public class HoldContainerID : IContainerID, IProtocolWrite
	{
		void IProtocolWrite.Write(BgoProtocolWriter w)
		{
			w.Write((byte)1);
		}

		public ContainerType GetContainerType()
		{
			return ContainerType.Hold;
		}
	}

	public const int MaxHoldSize = 70;

	public Hold() : base(new Hold.HoldContainerID())
	{
	}

	/// <summary>
	/// Gives false for a null item or one not yet loaded; otherwise the shop card's buy price
	/// decides whether count units can be paid for.
	/// </summary>
	public bool HaveMoneyBuy(ShipItem item, int count = 1)
	{
		return item != null && item.IsLoaded && item.ShopItemCard.BuyPrice.IsEnoughInHangar(item.ShopItemCard, count);
	}

	/// <summary>
	/// True only when every item is held, and an empty array gives true. The loop keeps going after
	/// the first miss.
	/// </summary>
	public bool HasItems(ShipItem[] someItems)
	{
		bool flag = true;
		for (int i = 0; i < someItems.Length; i++)
		{
			flag &= this.HasItem(someItems[i]);
		}
		return flag;
	}

	/// <summary>
	/// Items match by card GUID. A countable request needs a matching entry with at least the
	/// requested count; for example, asking for 5 against a stack of 3 keeps searching and may end
	/// false. A non-countable request matches on GUID alone.
	/// </summary>
	private bool HasItem(ShipItem item)
	{
		ItemCountable itemCountable = item as ItemCountable;
		using (List<ShipItem>.Enumerator enumerator = this.items.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ShipItem current = enumerator.Current;
				if (current.CardGUID == item.CardGUID)
				{
					if (itemCountable != null)
					{
						ItemCountable itemCountable2 = current as ItemCountable;
						if (itemCountable2.Count >= itemCountable.Count)
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Scans in order and stops at the first item whose GUI card key equals key.
	/// </summary>
	public bool HaveConsumableToActivate(string key)
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			if (this.items[i].ItemGUICard.Key == key)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The hold is full only at 70 or more entries and only when no held entry shares the item's
	/// card. So at 70 entries an item whose card is already held returns false.
	/// </summary>
	public bool IsFilledHold(ItemCountable item)
	{
		if (base.Count >= 70)
		{
			using (IEnumerator<ShipItem> enumerator = ((IEnumerable<ShipItem>)this).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ShipItem current = enumerator.Current;
					if (current.CardGUID == item.CardGUID)
					{
						return false;
					}
				}
			}
			return true;
		}
		return false;
	}

	protected override void Changed()
	{
		// Base change handling runs before auto-use, and the messages go out last with the hold
		// as it is after that (the cubit count for the Wheel of Fortune).
		base.Changed();
		this.AutoUse();
		FacadeFactory.GetInstance().SendMessage(Message.PlayerHoldChanged, this);
		FacadeFactory.GetInstance().SendMessage(Message.PlayerCubitsHold, this.Cubits);
	}

	public bool ContainsJunk()
	{
		return Enumerable.Any<ShipItem>(this, (ShipItem item) => item.ShopItemCard.ItemType == ShopItemType.Junk);
	}

	/// <summary>
	/// Uses the same 70-entry limit as IsFilledHold, but without the exception for cards already
	/// held.
	/// </summary>
	public bool IsFull
	{
		get
		{
			return base.Count >= 70;
		}
	}
}
