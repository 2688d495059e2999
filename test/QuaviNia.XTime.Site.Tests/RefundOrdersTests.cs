/*
 * Tests refund orders. RefundOrdersManager looks up the channel to fill in the order's site, while
 * the RefundOrders constructor checks numbers and amounts with no service at all. NewOrder calls
 * the constructor with valid defaults, so each case changes a single argument. The completion date
 * stays null while the order is refunding and is set when UpdateAsync moves it to afterrefund.
 */
using QuaviNia.XTime.Site.Payment;
using QuaviNia.XTime.Site.Payment.Manager;
using static QuaviNia.XTime.Site.Enum.Pay;

namespace QuaviNia.XTime.Site.Tests;

public class RefundOrdersTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_takes_the_site_of_the_channel()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);

        // Only the channel id is given; SiteId comes from the stored channel.
        var refund = await Get<RefundOrdersManager>().CreateAsync(channel.Id, Guid.NewGuid(), Guid.NewGuid(), "tx-1", "", "R-1", 100, 30, "破损", RefundStatus.afterrefund);

        Assert.Equal(channel.Id, refund.ChannelId);
        Assert.Equal(channel.SiteId, refund.SiteId);
        Assert.Equal(30, refund.Refund);
    }

    [Fact]
    public async Task CreateAsync_refuses_an_empty_or_unknown_channel()
    {
        AsNewTenant();
        var manager = Get<RefundOrdersManager>();

        // Guid.Empty fails as a parameter value, while a random id fails as a missing channel.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() =>
            manager.CreateAsync(Guid.Empty, Guid.NewGuid(), Guid.NewGuid(), "tx-1", "", "R-1", 100, 30, "", RefundStatus.fail));
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() =>
            manager.CreateAsync(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), "tx-1", "", "R-1", 100, 30, "", RefundStatus.fail));
    }

    [Fact]
    public void The_order_needs_a_trade_number_a_refund_number_and_positive_amounts()
    {
        // Both the transaction id and the out trade number are missing here.
        Assert.Throws<ParameterValueErrorException>(() => NewOrder(transactionId: "", outTradeNumber: null));
        Assert.Throws<ParameterValueErrorException>(() => NewOrder(outRefundNumber: ""));
        Assert.Throws<ParameterValueErrorException>(() => NewOrder(total: 0));
        Assert.Throws<ParameterValueErrorException>(() => NewOrder(refund: -1));
        Assert.Throws<ParameterTypeErrorException>(() => NewOrder(status: (RefundStatus)99));
        // One of the two is enough: with no transaction id, the out trade number is accepted and
        // kept.
        Assert.Equal("T-1", NewOrder(transactionId: null, outTradeNumber: "T-1").OutTradeNumber);
    }

    [Fact]
    public async Task A_refunding_order_has_no_completion_date_until_UpdateAsync_ends_it()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);
        var order = await Get<RefundOrdersManager>().CreateAsync(channel.Id, Guid.NewGuid(), Guid.NewGuid(), "tx-1", "", "R-1", 100, 30, "", RefundStatus.refunding);
        Assert.Null(order.ComplateDate);
        // The time is taken just before the update so that the completion date can be bounded from
        // below.
        var before = DateTime.Now;

        await Get<RefundOrdersManager>().UpdateAsync(order, "已退", RefundStatus.afterrefund);

        Assert.Equal("已退", order.Remark);
        Assert.Equal(RefundStatus.afterrefund, order.Status);
        Assert.True(order.ComplateDate >= before);
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => Get<RefundOrdersManager>().UpdateAsync(null!, "", RefundStatus.fail));
    }

    private static RefundOrders NewOrder(string? transactionId = "tx", string? outTradeNumber = "out", string outRefundNumber = "R-1",
        int total = 100, int refund = 10, RefundStatus status = RefundStatus.afterrefund)
    {
        // The order is built directly, so no channel lookup or tenant is involved. The
        // null-forgiving operators let tests pass null into non-nullable parameters.
        return new RefundOrders(Guid.NewGuid(), Guid.Empty, Guid.NewGuid(), Guid.NewGuid(), transactionId!, outTradeNumber!, outRefundNumber,
            total, refund, "", status);
    }
}
