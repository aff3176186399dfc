/*
 * Keeps a restaurant's open orders and blocked places in an XML file and drives menu navigation
 * over the goods catalogue. Every change to orders or blocks rewrites the whole file through Save,
 * which then raises PlacesStatusChanged so place plans can redraw. Orders get numbers from
 * NewOrder, but only Keep puts them in the open list, and only while they are open and have items.
 * Load rebuilds items by looking up articles in the catalogue of the singleton service, so the
 * catalogue must be loadable before this class is constructed on an existing file. Setting
 * CurrentGroup raises GrpTreeChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

using QuaneRen.Devices.Printers;
using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class CashDeskDomainService
	{
		/// <summary>
		/// Ресторан: открытые заказы мест (orders.xml рядом с программой), заблокированные места,
		/// текущие зал, место и заказ, меню (группы и блюда справочника товаров)
		/// </summary>
		public class RestaurantManager
		{
			/// <summary>
			/// Path of the orders file; its directory is also where the kitchen printer writes.
			/// </summary>
			private readonly string fileName;
			/// <summary>
			/// Holds only orders that passed the Keep test; several may share one place number.
			/// </summary>
			private readonly List<RestaurantReceipt> orders = new List<RestaurantReceipt>();
			/// <summary>
			/// Place numbers whose order is on screen; Block keeps them unique.
			/// </summary>
			private readonly List<int> blockedPlaces = new List<int>();
			/// <summary>
			/// Written to the file as "next" so numbering continues after a restart; an increment
			/// from NewOrder reaches the file only with the next Save.
			/// </summary>
			private int nextOrderNumber = 1;
			private GrpInfo currentGroup;
			/// <summary>
			/// Dish last seen by UpdateCurrentGroup, so it switches menu group only when the dish
			/// changes and leaves manual navigation alone otherwise.
			/// </summary>
			private Receipt.ReceiptItem lastDish;
			private TextKitchenPrinter kitchenPrinter;

			public delegate void PlacesStatusChangedEventHandler(object sender, EventArgs e);
			public delegate void GrpTreeChangedEventHandler(object sender, EventArgs e);

			/// <summary>
			/// Изменились заказы или блокировки мест
			/// </summary>
			public event PlacesStatusChangedEventHandler PlacesStatusChanged;

			/// <summary>
			/// Сменилась текущая группа меню
			/// </summary>
			public event GrpTreeChangedEventHandler GrpTreeChanged;

			/// <summary>
			/// With no file yet, the manager starts empty with order number 1.
			/// </summary>
			public RestaurantManager(string fileName)
			{
				this.fileName = fileName;
				if (File.Exists(fileName))
					Load();
			}

			/// <summary>
			/// Singleton service giving the catalogue for Load and menus and the current receipt
			/// for UpdateCurrentGroup.
			/// </summary>
			private static CashDeskDomainService Domain
			{
				get { return GetUniqueInstance(); }
			}

			public CashProfile.Hall CurrentHall { get; set; }
			public CashProfile.Place CurrentPlace { get; set; }
			public RestaurantReceipt CurrentOrder { get; set; }

			/// <summary>
			/// Новый заказ, на который переносятся позиции текущего при разделении
			/// </summary>
			public RestaurantReceipt OrderForDevide { get; set; }

			/// <summary>
			/// Принтер кухни (печатает в kitchen.txt рядом с программой)
			/// </summary>
			public TextKitchenPrinter KitchenPrinter
			{
				// Created on first use.
				get { return kitchenPrinter ?? (kitchenPrinter = new TextKitchenPrinter(Path.GetDirectoryName(fileName))); }
			}

			#region Orders
			public RestaurantReceipt[] PlaceOrders(int placeNumber)
			{
				return orders.FindAll(o => o.PlaceNumber == placeNumber).ToArray();
			}

			public RestaurantReceipt[] WaiterOrders(int cashierId)
			{
				return orders.FindAll(o => o.CashierId == cashierId).ToArray();
			}

			/// <summary>
			/// Открытый заказ с данным номером (null - нет такого)
			/// </summary>
			public RestaurantReceipt FindOrder(int orderNumber)
			{
				return orders.Find(o => o.OrderNumber == orderNumber);
			}

			/// <summary>
			/// Новый заказ места; в открытые заказы он попадает, когда в нём есть позиции
			/// </summary>
			public RestaurantReceipt NewOrder(int placeNumber, int cashierId, string cashierName)
			{
				// The number is used up even if the order is never kept, so numbers can have gaps.
				return new RestaurantReceipt(nextOrderNumber++, placeNumber, cashierId, cashierName, DateTime.Now);
			}

			/// <summary>
			/// Сохранить заказ: открытый заказ с позициями остаётся, закрытый или пустой убирается
			/// </summary>
			public void Keep(RestaurantReceipt order)
			{
				// Removing first stops repeated Keep calls from adding one order twice; a kept
				// order moves to the end of the list.
				orders.Remove(order);
				if (order.IsOpen && order.ReceiptItemsWithoutCancel.Length > 0)
					orders.Add(order);
				// Saves even when nothing changed, which also raises PlacesStatusChanged.
				Save();
			}
			#endregion

			#region Blocked places
			/// <summary>
			/// Место занято: его заказ открыт на экране
			/// </summary>
			public bool IsBlocked(int placeNumber)
			{
				return blockedPlaces.Contains(placeNumber);
			}

			public void Block(int placeNumber)
			{
				// Blocking an already blocked place still saves and notifies.
				if (!blockedPlaces.Contains(placeNumber))
					blockedPlaces.Add(placeNumber);
				Save();
			}

			public void Unblock(int placeNumber)
			{
				// Removing a number that is not blocked changes nothing but still saves.
				blockedPlaces.Remove(placeNumber);
				Save();
			}

			/// <summary>
			/// Снять блокировку со всех мест; возвращает их номера
			/// </summary>
			public int[] ReleaseBlockedPlaces()
			{
				// Copies the numbers before Clear so the caller gets the released places.
				int[] released = blockedPlaces.ToArray();
				blockedPlaces.Clear();
				Save();
				return released;
			}

			/// <summary>
			/// Рамка места на плане: занятое - серая, с заказами - красная, свободное - зелёная
			/// </summary>
			public Pen GetPenByPlace(CashProfile.Place place)
			{
				// A blocked place shows gray even if it has open orders.
				if (IsBlocked(place.PlaceNumber))
					return new Pen(Color.Gray, 6);
				return PlaceOrders(place.PlaceNumber).Length > 0 ? new Pen(Color.Red, 6) : new Pen(Color.Green, 6);
			}
			#endregion

			#region File
			private void Load()
			{
				XmlDocument document = new XmlDocument();
				document.Load(fileName);
				XmlElement root = document.DocumentElement;
				// A missing attribute comes back as an empty string, which int.Parse rejects, so
				// the file must carry "next" and every numeric attribute read below.
				nextOrderNumber = int.Parse(root.GetAttribute("next"));
				foreach (XmlElement blocked in root.SelectNodes("blocked"))
					blockedPlaces.Add(int.Parse(blocked.GetAttribute("place")));
				foreach (XmlElement element in root.SelectNodes("order"))
				{
					// Open time is parsed with the invariant culture to match the "s" format
					// written by Save.
					RestaurantReceipt order = new RestaurantReceipt(int.Parse(element.GetAttribute("number")),
						int.Parse(element.GetAttribute("place")), int.Parse(element.GetAttribute("waiter")),
						element.GetAttribute("waiterName"), DateTime.Parse(element.GetAttribute("open"), CultureInfo.InvariantCulture));
					order.GuestCount = int.Parse(element.GetAttribute("guests"));
					foreach (XmlElement data in element.SelectNodes("item"))
					{
						Article article = Domain.Catalogue.FindArticle(data.GetAttribute("code"));
						Receipt.ReceiptItem item = new Receipt.ReceiptItem(order, article,
							new Money(decimal.Parse(data.GetAttribute("price"), CultureInfo.InvariantCulture)),
							new Quantity(long.Parse(data.GetAttribute("count")), (Quantity.QuantityTypes)Enum.Parse(typeof(Quantity.QuantityTypes),
								data.GetAttribute("type")), Quantity.PartialTypes.Никакой));
						// Packs are matched by the text of PackId against the stored "pack" value.
						item.SetPackage(article.Units.Find(u => u.PackId.ToString() == data.GetAttribute("pack")));
						item.IsSaved = data.GetAttribute("saved") == "true";
						item.IsCancel = data.GetAttribute("cancel") == "true";
						item.CancelReason = data.GetAttribute("reason");
						if (data.GetAttribute("parent") != "")
							item.ParentItem = order.Items[int.Parse(data.GetAttribute("parent"))];
						if (data.GetAttribute("tariff") != "")
						{
							item.TarifficationStatus = (Receipt.ReceiptItem.ReceiptItemTarifficationStatus)Enum.Parse(
								typeof(Receipt.ReceiptItem.ReceiptItemTarifficationStatus), data.GetAttribute("tariff"));
							item.TarifficationStart = DateTime.Parse(data.GetAttribute("start"), CultureInfo.InvariantCulture);
							item.TarifficationTime = TimeSpan.FromSeconds(double.Parse(data.GetAttribute("time"), CultureInfo.InvariantCulture));
						}
						order.Items.Add(item);
						// After the loop the order's current item is its last item.
						order.CurrentReceiptItem = item;
					}
					order.IsOpened = true;
					orders.Add(order);
				}
			}

			/// <summary>
			/// Builds the document from scratch and overwrites the file, so the file always mirrors
			/// the in-memory lists.
			/// </summary>
			private void Save()
			{
				XmlDocument document = new XmlDocument();
				XmlElement root = document.CreateElement("orders");
				document.AppendChild(root);
				root.SetAttribute("next", nextOrderNumber.ToString());
				foreach (int place in blockedPlaces)
					Add(root, "blocked").SetAttribute("place", place.ToString());
				foreach (RestaurantReceipt order in orders)
				{
					XmlElement element = Add(root, "order");
					element.SetAttribute("number", order.OrderNumber.ToString());
					element.SetAttribute("place", order.PlaceNumber.ToString());
					element.SetAttribute("waiter", order.CashierId.ToString());
					element.SetAttribute("waiterName", order.CashierName);
					// The "s" pattern with invariant parsing in Load round-trips the time, e.g.
					// 2024-03-05T19:30:00.
					element.SetAttribute("open", order.OpenTime.ToString("s"));
					element.SetAttribute("guests", order.GuestCount.ToString());
					foreach (Receipt.ReceiptItem item in order.Items)
					{
						XmlElement data = Add(element, "item");
						data.SetAttribute("code", item.Article.ArticleCode);
						data.SetAttribute("pack", item.PackId.ToString());
						data.SetAttribute("name", item.ArticleName);
						// Invariant culture keeps the decimal point that Load expects whatever the
						// system locale.
						data.SetAttribute("price", item.Price.DecimalAmount.ToString(CultureInfo.InvariantCulture));
						data.SetAttribute("count", item.Count.Amount.ToString());
						data.SetAttribute("type", item.Count.Type.ToString());
						// Flags are written only when true; Load reads an absent attribute as
						// false.
						if (item.IsSaved)
							data.SetAttribute("saved", "true");
						if (item.IsCancel)
							data.SetAttribute("cancel", "true");
						if (!string.IsNullOrEmpty(item.CancelReason))
							data.SetAttribute("reason", item.CancelReason);
						if (item.ParentItem != null)
							data.SetAttribute("parent", order.Items.IndexOf(item.ParentItem).ToString());
						// Load keys on the "tariff" attribute, so start and time are read only for
						// items written here.
						if (item.IsTariffication)
						{
							data.SetAttribute("tariff", item.TarifficationStatus.ToString());
							data.SetAttribute("start", item.TarifficationStart.ToString("s"));
							// Elapsed time is stored as seconds, e.g. 1h30m as 5400.
							data.SetAttribute("time", item.TarifficationTime.TotalSeconds.ToString(CultureInfo.InvariantCulture));
						}
					}
				}
				document.Save(fileName);
				// Raised after the file is written, so handlers see the saved state.
				if (PlacesStatusChanged != null)
					PlacesStatusChanged(this, EventArgs.Empty);
			}

			private static XmlElement Add(XmlElement parent, string name)
			{
				// Appends a new child element and returns it for setting attributes.
				return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
			}
			#endregion

			#region Menu
			/// <summary>
			/// Текущая группа меню (null - корень меню)
			/// </summary>
			public GrpInfo CurrentGroup
			{
				get { return currentGroup; }
				set
				{
					// The event fires on every set, even with the same group.
					currentGroup = value;
					if (GrpTreeChanged != null)
						GrpTreeChanged(this, EventArgs.Empty);
				}
			}

			public void GoParentGrp()
			{
				// At the root it stays at the root; a group whose parent id matches no group also
				// leads to the root.
				CurrentGroup = currentGroup == null ? null : Group(currentGroup.ParentId);
			}

			/// <summary>
			/// Linear scan over the catalogue groups, wrapping each element; null when no id
			/// matches.
			/// </summary>
			private GrpInfo Group(int id)
			{
				foreach (XmlElement element in Domain.Catalogue.Groups)
				{
					GrpInfo group = new GrpInfo(element);
					if (group.GrpId == id)
						return group;
				}
				return null;
			}

			/// <summary>
			/// Подгруппы текущей группы; в корне - группы меню
			/// </summary>
			public GrpInfo[] CurrentGroups
			{
				get
				{
					List<GrpInfo> groups = new List<GrpInfo>();
					foreach (XmlElement element in Domain.Catalogue.Groups)
					{
						GrpInfo group = new GrpInfo(element);
						// At the root only top-level menu groups are listed; inside a group, its
						// direct children of any kind.
						if (currentGroup == null ? group.ParentId == 0 && group.IsMenuGrp : group.ParentId == currentGroup.GrpId)
							groups.Add(group);
					}
					return groups.ToArray();
				}
			}

			/// <summary>
			/// Блюда текущей группы
			/// </summary>
			public ArtInfo[] CurrentArticles
			{
				get { return Articles(false); }
			}

			/// <summary>
			/// Позиции текущей группы с тарификацией по времени
			/// </summary>
			public ArtInfo[] CurrentTariffArticles
			{
				get { return Articles(true); }
			}

			/// <summary>
			/// Returns nothing at the root; each article is offered with its first unit.
			/// </summary>
			private ArtInfo[] Articles(bool tariff)
			{
				List<ArtInfo> articles = new List<ArtInfo>();
				if (currentGroup != null)
					foreach (Article article in Domain.Catalogue.Articles)
						if (article.GroupId == currentGroup.GrpId && article.IsTariff == tariff)
							articles.Add(new ArtInfo(article, article.Units[0]));
				return articles.ToArray();
			}

			/// <summary>
			/// Новое блюдо заказа с модификаторами показывает их группу; блюдо без них уводит из группы модификаторов
			/// </summary>
			public void UpdateCurrentGroup()
			{
				Receipt.ReceiptItem item = Domain.Slots.CurrentReceipt.CurrentReceiptItem;
				// For a modifier item its parent dish is used, so adding modifiers does not leave
				// the modifier group.
				Receipt.ReceiptItem dish = item == null ? null : item.ParentItem ?? item;
				if (dish == lastDish)
					return;
				lastDish = dish;
				// Shows the dish's modifier group when the catalogue has one with that id.
				GrpInfo modificators = dish == null ? null : Group(dish.Article.ModificatorGroupId);
				if (modificators != null)
					CurrentGroup = modificators;
				else if (currentGroup != null && currentGroup.IsModificatorGrp)
					CurrentGroup = null;
			}
			#endregion
		}
	}
}
