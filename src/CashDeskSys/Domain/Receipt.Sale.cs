using System;
using System.Collections.Generic;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskGUI;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	/// <summary>
	/// Чек: позиции продажи (добавление, количество, упаковки, цена, отмена)
	/// </summary>
	public partial class Receipt
	{
		private bool isPackagesChooseMode;
		private bool isAvans;

		private static CashDeskDomainService Domain
		{
			get { return CashDeskDomainService.GetUniqueInstance(); }
		}

		/// <summary>
		/// Чек открыт позицией: в него добавлен товар, и он не отменён
		/// </summary>
		protected internal bool IsOpened { get; set; }

		/// <summary>
		/// Текущая (выбранная) позиция чека
		/// </summary>
		public ReceiptItem CurrentReceiptItem { get; set; }

		/// <summary>
		/// Название вида чека для заголовка экрана
		/// </summary>
		public string ReceiptTypeName
		{
			get
			{
				switch (type)
				{
					case ReceiptType.Refund: return "Чек возврата";
					case ReceiptType.Nulabel: return "Чек аннулирования";
					case ReceiptType.Prepayment: return "Авансовый чек";
					case ReceiptType.CashIn: return "Внесение";
					default: return IsAvans ? "Чек продажи (аванс)" : "Чек продажи";
				}
			}
		}

		/// <summary>
		/// Неотменённые позиции чека
		/// </summary>
		public ReceiptItem[] ReceiptItemsWithoutCancel
		{
			get { return items.FindAll(i => !i.IsCancel).ToArray(); }
		}

		/// <summary>
		/// Число неотменённых позиций того же товара
		/// </summary>
		public int GetReceiptItemsQty(ReceiptItem item)
		{
			return items.FindAll(i => !i.IsCancel && i.ArticleCode == item.ArticleCode).Count;
		}

		#region Adding
		/// <summary>
		/// Есть ли в справочнике товар с таким кодом или штрихкодом
		/// </summary>
		public bool FindReceiptItem(string code, CashProfile.Device device)
		{
			return Domain.Catalogue.FindUnits(code).Count > 0;
		}

		/// <summary>
		/// Добавить позицию по коду товара, его штрихкоду или коду упаковки (extData - ArticleInputType или null)
		/// </summary>
		public virtual bool AddReceiptItem(string code, CashProfile.Device device, object extData, bool isModificator, bool needFindDiscount)
		{
			return AddReceiptItem(code, extData, null);
		}

		/// <summary>
		/// Добавить позицию в данном количестве (в штуках или килограммах)
		/// </summary>
		public bool AddReceiptItem(string code, CashProfile.Device device, object extData, bool isModificator, bool needFindDiscount, decimal qty)
		{
			return AddReceiptItem(code, extData, qty);
		}

		private bool AddReceiptItem(string code, object extData, decimal? qty)
		{
			List<Article> units = new List<Article>();
			if (extData is ArticleInputType && (ArticleInputType)extData != ArticleInputType.BarCode)
			{
				Article unit = Domain.Catalogue.FindUnit(code);
				if (unit != null && (ArticleInputType)extData == ArticleInputType.FreeSearch)
					units = Domain.Catalogue.FindUnits(unit.ArticleCode);
				else if (unit != null)
					units.Add(unit);
			}
			else
				units = Domain.Catalogue.FindUnits(code);

			if (units.Count == 0)
			{
				Domain.ShowDomainMessage(MessageType.Error, true, "Товар с кодом " + code + " не найден");
				return false;
			}
			Article chosen = units[0];
			if (units.Count > 1)
			{
				chosen = Domain.ChooseArticle(units.ToArray());
				if (chosen == null)
					return false;
			}

			Article article = Domain.Catalogue.FindArticle(chosen.ArticleCode);
			// маркированный товар: одна штука на код маркировки, введённый в карточке позиции
			bool marked = chosen.Unit.NeedSiEnter || chosen.Unit.NeedUkzEnter || chosen.Unit.NeedSiOrUkzEnter;
			Quantity count;
			if (article.IsWeight)
				count = new Quantity(qty.HasValue ? (long)(qty.Value * 1000) : 0, Quantity.QuantityTypes.Weight, Quantity.PartialTypes.Никакой);
			else
				count = new Quantity(qty.HasValue && !marked ? (long)qty.Value : 1, Quantity.QuantityTypes.Pieces, Quantity.PartialTypes.Никакой);
			ReceiptItem item = new ReceiptItem(this, article, article.Price == null ? new Money(0) : chosen.Unit.Price, count);
			item.SetPackage(chosen.Unit);
			if (article.IsOnline && !Domain.EnterOnlineArticleParameters(item))
				return false;
			items.Add(item);
			IsOpened = true;
			CurrentReceiptItem = item;
			if (article.Price == null)
				IsReceiptItemMaualPriceMode = true;
			else if (count.IsEmpty || marked || item.NeedSerialNumberEnter || item.NeedPartyNumberEnter)
				IsReceiptItemInfoMode = true;
			OnStatusChanged();
			return true;
		}

		/// <summary>
		/// Убрать позицию, которую кассир не подтвердил (без веса или без цены)
		/// </summary>
		private void RemoveUnconfirmed(ReceiptItem item)
		{
			items.Remove(item);
			ItemsChanged();
			OnStatusChanged();
		}

		/// <summary>
		/// Позиции чека сменились: чек открыт, пока в нём есть позиции, текущая - последняя
		/// </summary>
		protected internal void ItemsChanged()
		{
			IsOpened = items.Count > 0;
			CurrentReceiptItem = items.Count > 0 ? items[items.Count - 1] : null;
		}
		#endregion

		#region Modes of the sale screen
		/// <summary>
		/// Показ карточки текущей позиции (количество, упаковка)
		/// </summary>
		public bool IsReceiptItemInfoMode { get; set; }

		/// <summary>
		/// Закрыть карточку позиции; позиция без количества (не взвешенная) или без кода маркировки убирается,
		/// а без кода маркировки карточка не подтверждается
		/// </summary>
		public void EndReceiptItemInfoMode(bool commit)
		{
			IsReceiptItemInfoMode = false;
			ReceiptItem item = CurrentReceiptItem;
			if (item == null)
				return;
			bool noMark = (item.NeedSiEnter || item.NeedUkzEnter || item.NeedSiOrUkzEnter) && string.IsNullOrEmpty(item.Si) && string.IsNullOrEmpty(item.Ukz);
			if (commit && noMark)
			{
				IsReceiptItemInfoMode = true;
				Domain.ShowDomainMessage(MessageType.Error, true, "Введите код маркировки");
			}
			else if (!commit && (item.Count.IsEmpty || noMark))
				RemoveUnconfirmed(item);
			else if (commit && item.Article.Price == null)
				IsReceiptItemMaualPriceMode = true;
		}

		/// <summary>
		/// Ввод цены текущей позиции (товар со свободной ценой)
		/// </summary>
		public bool IsReceiptItemMaualPriceMode { get; private set; }

		/// <summary>
		/// Закончить ввод цены; позиция, цена которой так и не введена, убирается
		/// </summary>
		public void EndReceiptItemManualPriceMode(bool commit)
		{
			IsReceiptItemMaualPriceMode = false;
			if (!commit && CurrentReceiptItem != null && CurrentReceiptItem.Price == new Money(0))
				RemoveUnconfirmed(CurrentReceiptItem);
		}

		/// <summary>
		/// Выбор упаковки текущей позиции
		/// </summary>
		public bool IsPackagesChooseMode
		{
			get { return isPackagesChooseMode; }
			set
			{
				if (value && (CurrentReceiptItem == null || CurrentReceiptItem.Packages.Count < 2))
				{
					Domain.ShowDomainMessage(MessageType.Error, true, "У товара нет других упаковок");
					return;
				}
				isPackagesChooseMode = value;
			}
		}

		/// <summary>
		/// Упаковки выбираются для справки, а не для позиции чека
		/// </summary>
		public bool IsPackagesChooseInfoData
		{
			get { return false; }
		}

		/// <summary>
		/// Упаковки товара текущей позиции
		/// </summary>
		public Article.Package[] PackagesForChoose
		{
			get { return CurrentReceiptItem == null ? new Article.Package[0] : CurrentReceiptItem.Packages.ToArray(); }
		}

		/// <summary>
		/// Продавать текущую позицию в выбранной упаковке (нужно право смены упаковки)
		/// </summary>
		public void ChoosePackage(Article.Package package)
		{
			if (CurrentReceiptItem.PackId != package.PackId && Domain.CheckPermission(CashierPermissions.ChangePackage))
				CurrentReceiptItem.CurrentPackage = package;
			IsPackagesChooseMode = false;
		}
		#endregion

		#region Advance, discount card, marking; not used at this cash desk: sale rules
		/// <summary>
		/// Чек продажи как авансовый
		/// </summary>
		public bool IsAvans
		{
			get { return isAvans; }
			set
			{
				isAvans = value;
				OnStatusChanged();
			}
		}

		/// <summary>
		/// Название дисконтной карты чека ("" - карты нет)
		/// </summary>
		public string DiscountName { get { return ReceiptDiscount == null ? "" : ReceiptDiscount.Name; } }
		public bool IsReceiptDiscount { get { return ReceiptDiscount != null; } }

		/// <summary>
		/// Пересчитать скидки (скидки по карте у кассы не считаются)
		/// </summary>
		public void CalcDiscount()
		{
		}

		/// <summary>
		/// Снять дисконтную карту с чека
		/// </summary>
		public void CancelDiscount()
		{
			ReceiptDiscount = null;
			OnStatusChanged();
		}

		/// <summary>
		/// Правила продажи (ограничений продажи у кассы нет)
		/// </summary>
		public SalePolicyResult IsCanAdd(ReceiptItem item)
		{
			return new SalePolicyResult { Result = true, IsContinue = true };
		}

		/// <summary>
		/// Код маркировки уже есть в чеке
		/// </summary>
		public bool ContainsSi(string si)
		{
			return items.Exists(i => !i.IsCancel && i.Si == si);
		}

		public bool ContainsUkz(string ukz)
		{
			return items.Exists(i => !i.IsCancel && i.Ukz == ukz);
		}

		/// <summary>
		/// Товар найден по коду маркировки
		/// </summary>
		public bool ArticleWasFound { get; set; }
		#endregion
	}
}
