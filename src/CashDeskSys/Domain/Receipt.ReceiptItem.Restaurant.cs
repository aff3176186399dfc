using System;

using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskSys.Domain
{
	public partial class Receipt
	{
		public partial class ReceiptItem
		{
			/// <summary>
			/// Блюдо, к которому добавлен модификатор (null - позиция не модификатор)
			/// </summary>
			public ReceiptItem ParentItem { get; protected internal set; }

			public bool IsModificator { get { return ParentItem != null; } }

			/// <summary>
			/// К позиции добавлены модификаторы
			/// </summary>
			public bool IsParentModificator { get { return receipt.Items.Exists(i => i.ParentItem == this && !i.IsCancel); } }

			/// <summary>
			/// Позиция заказа отправлена на кухню
			/// </summary>
			public bool IsSaved { get; protected internal set; }

			/// <summary>
			/// Причина отмены отправленной на кухню позиции
			/// </summary>
			public string CancelReason { get; protected internal set; }

			#region Tariffication
			/// <summary>
			/// Позиция тарифицируется по времени: количество - начатые минуты
			/// </summary>
			public bool IsTariffication { get { return article.IsTariff; } }

			public ReceiptItemTarifficationStatus TarifficationStatus { get; protected internal set; }

			/// <summary>
			/// Начало текущего отрезка тарификации
			/// </summary>
			protected internal DateTime TarifficationStart { get; set; }

			/// <summary>
			/// Время прошлых отрезков тарификации (до паузы)
			/// </summary>
			protected internal TimeSpan TarifficationTime { get; set; }

			/// <summary>
			/// Начать или продолжить тарификацию
			/// </summary>
			protected internal void StartTariffication(DateTime now)
			{
				TarifficationStart = now;
				TarifficationStatus = ReceiptItemTarifficationStatus.tsStart;
			}

			/// <summary>
			/// Приостановить (tsPause) или закончить (Ended) тарификацию
			/// </summary>
			protected internal void StopTariffication(DateTime now, ReceiptItemTarifficationStatus status)
			{
				UpdateTarifficationCount(now);
				if (TarifficationStatus == ReceiptItemTarifficationStatus.tsStart)
					TarifficationTime += now - TarifficationStart;
				TarifficationStatus = status;
			}

			/// <summary>
			/// Количество - минуты тарификации по данное время, каждая начатая минута целиком
			/// </summary>
			protected internal void UpdateTarifficationCount(DateTime now)
			{
				TimeSpan time = TarifficationTime;
				if (TarifficationStatus == ReceiptItemTarifficationStatus.tsStart)
					time += now - TarifficationStart;
				Count = new Quantity((long)Math.Ceiling(time.TotalMinutes), Quantity.QuantityTypes.Pieces, Quantity.PartialTypes.Никакой);
			}
			#endregion

			/// <summary>
			/// Такая же позиция в другом чеке (при разделении заказа)
			/// </summary>
			protected internal ReceiptItem CopyTo(Receipt target, ReceiptItem parentItem)
			{
				ReceiptItem copy = new ReceiptItem(target, article, Price, Count);
				copy.SetPackage(CurrentPackage);
				copy.ParentItem = parentItem;
				copy.IsSaved = IsSaved;
				copy.IsCancel = IsCancel;
				copy.CancelReason = CancelReason;
				copy.TarifficationStatus = TarifficationStatus;
				copy.TarifficationStart = TarifficationStart;
				copy.TarifficationTime = TarifficationTime;
				copy.ManualDiscount = ManualDiscount;
				copy.OnlineParameters = OnlineParameters;
				copy.Si = Si;
				copy.Ukz = Ukz;
				copy.SerialNumber = SerialNumber;
				copy.PartyNumber = PartyNumber;
				return copy;
			}
		}
	}
}
