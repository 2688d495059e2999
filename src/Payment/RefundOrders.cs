using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Exceptions;
using static QuaviNia.XTime.Site.Enum.Pay;

namespace QuaviNia.XTime.Site.Payment;

/// <summary>
/// A refund record tied to a payment and an order. It is tenant-scoped and soft-deleted, and the
/// public constructor checks its input through the setters.
/// </summary>
public class RefundOrders : Entity<Guid>, IMultiTenant, ISoftDelete
{
    public Guid? TenantId { get; set; }

    /// <summary>
    /// 站点Id
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    public Guid SiteId { get; internal set; }

    /// <summary>
    /// 渠道Id
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    public Guid ChannelId { get; internal set; }

    /// <summary>
    /// 支付Id
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    public Guid PaymentId { get; private set; }

    /// <summary>
    /// 订单Id
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    public Guid OrderId { get; private set; }

    /// <summary>
    /// 微信 withdraw Number
    /// </summary>
    public string? TransactionId { get; private set; }

    /// <summary>
    /// 商户 withdraw Number
    /// </summary>
    public string? OutTradeNumber { get; private set; }

    /// <summary>
    /// 商户退款单号
    /// </summary>
    public string? OutRefundNumber { get; private set; }

    /// <summary>
    /// 原支付交易的订单总金额
    /// </summary>
    public int Total { get; private set; }

    /// <summary>
    /// 退款总金额
    /// </summary>
    public int Refund { get; private set; }

    /// <summary>
    /// 创建日期
    /// </summary>
    public DateTime CreateDate { get; private set; } = DateTime.Now;

    /// <summary>
    /// 结束日期
    /// </summary>
    public DateTime? ComplateDate { get; private set; }

    /// <summary>
    /// 退货原因
    /// </summary>
    public string? Reason { get; private set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string? Remark { get; private set; }

    /// <summary>
    /// 退货状态
    /// </summary>
    public RefundStatus Status { get; private set; }

    /// <summary>
    /// 是否删除
    /// </summary>
    public bool IsDeleted { get; set; } = false;

    /// <summary>
    /// Parameterless constructor for EF Core materialization; it skips every check the setters
    /// make.
    /// </summary>
    protected RefundOrders()
    {

    }

    /// <summary>
    /// 构造
    /// </summary>
    /// <param name="id">支付订单Id</param>
    /// <param name="channelId">渠道Id</param>
    /// <param name="paymentId">支付Id</param>
    /// <param name="orderId">订单Id</param>
    /// <param name="transactionId"></param>
    /// <param name="outTradeNumber">微信交易号</param>
    /// <param name="outRefundNumber">商户支付号</param>
    /// <param name="total">原支付交易的订单总金额</param>
    /// <param name="refund">退款总金额</param>
    /// <param name="reason">退款原因</param>
    /// <param name="status">退款状态</param> 
    public RefundOrders(Guid id, Guid channelId, Guid paymentId, Guid orderId, string transactionId, string outTradeNumber, string outRefundNumber,
        int total, int refund,
        string reason, RefundStatus status)
        : base(id)
    {
        // ChannelId is written raw here; RefundOrdersManager passes Guid.Empty and then sets the
        // real channel and SiteId afterwards.
        ChannelId = channelId;
        SetPaymentId(paymentId);
        SetOrderId(orderId);
        // At least one of the two trade numbers must be non-empty, or the constructor throws.
        SetOutTradeNumber(transactionId, outTradeNumber);
        SetOutRefundNumber(outRefundNumber);
        SetTotal(total);
        SetRefund(refund);
        SetReason(reason);
        SetStatus(status);
    }

    /// <summary>
    /// 设置外部交易号
    /// </summary>
    /// <param name="outTradeNumber"></param> 
    /// <returns></returns>
    public RefundOrders SetOutTradeNumber(string? transactionId, string? outTradeNumber)
    {
        // Either number alone is enough: a null transactionId with "T1" passes, and two nulls or
        // two empty strings throw.
        if (string.IsNullOrEmpty(transactionId) && string.IsNullOrEmpty(outTradeNumber))
        {
            throw new ParameterValueErrorException(nameof(outTradeNumber));
        }

        TransactionId = transactionId;
        OutTradeNumber = outTradeNumber;
        return this;
    }

    /// <summary>
    /// 设置外部交易号
    /// </summary>
    /// <param name="outRefundNumber"></param> 
    /// <returns></returns>
    public RefundOrders SetOutRefundNumber(string? outRefundNumber)
    {
        if (string.IsNullOrEmpty(outRefundNumber))
        {
            throw new ParameterValueErrorException(nameof(outRefundNumber));
        }

        OutRefundNumber = outRefundNumber;
        return this;
    }

    /// <summary>
    /// 设置交易原订单总金额
    /// </summary>
    /// <param name="total"></param> 
    /// <returns></returns>
    public RefundOrders SetTotal(int total)
    {
        // Amounts are whole ints and must be positive, so 0 throws as well as negatives.
        if (total <= 0)
        {
            throw new ParameterValueErrorException(nameof(total));
        }
        Total = total;
        return this;
    }

    /// <summary>
    /// 设置退款总金额
    /// </summary>
    /// <param name="refund"></param> 
    /// <returns></returns>
    public RefundOrders SetRefund(int refund)
    {
        // Refund must be positive and no more than Total, which SetTotal sets first.
        if (refund <= 0 || refund > Total)
        {
            throw new ParameterValueErrorException(nameof(refund));
        }
        Refund = refund;
        return this;
    }

    /// <summary>
    /// 设置结果原因
    /// </summary>
    /// <param name="reason"></param> 
    /// <returns></returns>
    public RefundOrders SetReason(string? reason)
    {
        Reason = reason;
        return this;
    }

    /// <summary>
    /// 设置备注
    /// </summary>
    /// <param name="remark"></param> 
    /// <returns></returns>
    public RefundOrders SetRemark(string? remark)
    {
        Remark = remark;
        return this;
    }

    /// <summary>
    /// 设置完成时间
    /// </summary>
    /// <param name="complateDate"></param> 
    /// <returns></returns>
    public RefundOrders SetComplateDate(DateTime? complateDate)
    {
        ComplateDate = complateDate;
        return this;
    }

    /// <summary>
    /// 设置订单Id
    /// </summary>
    /// <param name="orderId"></param> 
    /// <returns></returns>
    public RefundOrders SetOrderId(Guid orderId)
    {
        OrderId = orderId;
        return this;
    }

    /// <summary>
    /// 设置支付Id
    /// </summary>
    /// <param name="paymentId"></param> 
    /// <returns></returns>
    public RefundOrders SetPaymentId(Guid paymentId)
    {
        PaymentId = paymentId;
        return this;
    }

    /// <summary>
    /// 设置支付主体编码
    /// </summary>
    /// <param name="status"></param> 
    /// <returns></returns>
    public RefundOrders SetStatus(RefundStatus status)
    {
        // A cast integer outside the enum's members would otherwise be stored as is.
        var s = System.Enum.IsDefined(typeof(RefundStatus), status);
        if (!s)
        {
            throw new ParameterTypeErrorException(nameof(status));
        }
        Status = status;

        // Reaching afterrefund or fail stamps ComplateDate with local time and overwrites any date
        // set before. Other statuses leave ComplateDate unchanged.
        if (status == RefundStatus.afterrefund || status == RefundStatus.fail)
        {
            ComplateDate = DateTime.Now;
        }

        return this;
    }
}
