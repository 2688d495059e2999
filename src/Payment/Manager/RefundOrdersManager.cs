/*
 * Creates refund orders whose channel and site come from a stored channel rather than from the
 * caller, and applies status and remark updates. CreateAsync builds the entity with Guid.Empty as
 * the channel, which lets the RefundOrders constructor validate trade numbers and amounts first.
 * SetChannelId then replaces that empty value with the looked-up channel's Id and SiteId. Neither
 * method saves the entity.
 */
using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Guids;
using QuaviNia.XTime.Site.Exceptions;
using QuaviNia.XTime.Site.Site;
using static QuaviNia.XTime.Site.Enum.Pay;
using static QuaviNia.XTime.Site.Payment.RefundOrders;

namespace QuaviNia.XTime.Site.Payment.Manager;

public class RefundOrdersManager(IChannelsRepository channelsRepository)
    : DomainService
{
    private readonly IChannelsRepository _channelsRepository = channelsRepository;

    /// <summary>
    /// 创建退款订单
    /// </summary>
    /// <param name="channelId">渠道Id</param>
    /// <param name="paymentId">支付Id</param>
    /// <param name="orderId">订单Id</param>
    /// <param name="transactionId">商户交易号</param>
    /// <param name="outTradeNumber">微信交易号</param>
    /// <param name="outRefundNumber">商户支付订单号</param>
    /// <param name="total">原支付交易的订单总金额</param>
    /// <param name="refund">退款总金额</param>
    /// <param name="reason">退款原因</param>
    /// <param name="status">退款状态</param>
    /// <returns></returns> 
    public async Task<RefundOrders> CreateAsync(Guid channelId, Guid paymentId, Guid orderId, string transactionId, string outTradeNumber, string outRefundNumber,
        int total, int refund,
        string reason, RefundStatus status)
    {
        // The constructor throws when both trade numbers are empty, when the refund number is
        // empty, or when total or refund is out of range, and all of this happens before any
        // channel lookup.
        var model = new RefundOrders(GuidGenerator.Create(),
            Guid.Empty,
            paymentId,
            orderId,
            transactionId,
            outTradeNumber,
            outRefundNumber,
            total,
            refund,
            reason,
            status);

        // Throws when channelId is empty or matches no channel, so a returned order always carries
        // an existing channel and its site.
        await SetChannelId(model, channelId).ConfigureAwait(false);

        return model;
    }

    public virtual async Task<RefundOrders> UpdateAsync(RefundOrders refundOrder, string? remark, RefundStatus status)
    {
        // A null order is reported as missing data rather than as a null-argument error.
        if (refundOrder is null)
        {
            throw new DataNotExistsErrorException(nameof(refundOrder));
        }

        refundOrder.SetRemark(remark);
        // SetStatus also stamps ComplateDate with the local time when the status is afterrefund or
        // fail.
        refundOrder.SetStatus(status);

        return refundOrder;
    }

    private async Task SetChannelId([Required(ErrorMessage = "{0}不能为空。")] RefundOrders refundOrders, [Required(ErrorMessage = "{0}不能为空。")] Guid channelId)
    {
        if (channelId == Guid.Empty)
        {
            throw new ParameterValueErrorException(nameof(refundOrders));
        }

        var channel = await _channelsRepository.FirstOrDefaultAsync(x => x.Id == channelId).ConfigureAwait(false);
        if (channel is null)
        {
            throw new DataNotExistsErrorException(nameof(channel));
        }

        refundOrders.ChannelId = channel.Id;
        // SiteId is copied from the channel, so the order's site always matches its channel's
        // site.
        refundOrders.SiteId = channel.SiteId;
    }
}
