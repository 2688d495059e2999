namespace QuaviNia.XTime.Site.Enum
{
    /// <summary>
    /// 状态
    /// </summary>
    public enum Status
    {
        Enable = 0,
        Select = 1
    }

    /// <summary>
    /// 广告状态
    /// </summary>
    public enum AdvertStatus
    {
        Normal = 0,
        /// <summary>
        /// 禁用
        /// </summary>
        Disable = 1
    }

    /// <summary>
    /// 广告位类型
    /// </summary>
    public enum AdvertSpaceType
    {
        Image = 0,
        Text = 1
    }

    /// <summary>
    /// 应用程序类型
    /// </summary>
    public enum ApplicationType
    {
        Website = 0,
        Server = 1,
        BackManagement = 2
    }

    /// <summary>
    /// 标签类型
    /// </summary>
    public enum TagType
    {
        Default = 0,
        User = 1
    }

    public static class MysteryCode
    {
        /// <summary>
        /// 神秘代码类型
        /// </summary>
        public enum MysteryCodeType
        {
            Default = 0,
            User = 1
        }
    }

    public static class Pay
    {
        /// <summary>
        /// 退款状态
        /// </summary>
        public enum RefundStatus
        {
            afterrefund = 0,
            fail = 1,
            /// <summary>
            /// 退款中
            /// </summary>
            refunding = 2
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public enum PayType
        {
            WeChatPay = 0,
            AliPay = 1
        }
    }
}

namespace QuaviNia.XTime.Site.Enum.User
{
    /// <summary>
    /// 资金类型
    /// </summary>
    public enum CapitalType
    {
        NonWithdrawal = 0,
        Withdrawal = 1
    }

    /// <summary>
    /// 资金变动类型
    /// </summary>
    public enum CapitalChanngeType
    {
        Income = 0,
        Expense = 1
    }

    /// <summary>
    /// 微信用户状态
    /// </summary>
    public enum LoginProviderStatus
    {
        Subscribe = 0,
        UnSubscribe = 1
    }

    /// <summary>
    /// 积分类型
    /// </summary>
    public enum PointsType
    {
        Normal = 0,
        ExchangeMoney = 1
    }

    /// <summary>
    /// 用户上下线关系状态
    /// </summary>
    public enum UserRelationshipStatus
    {
        Blocked = 0,
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 1
    }
}

namespace QuaviNia.XTime.Site.Enum.Application.ApplicationClients
{
    /// <summary>
    /// 应用客户端版本状态
    /// </summary>
    public enum ApplicationClientVersionStatus
    {
        Enable = 0,
        Disable = 1
    }
}
