/*
 * Domain service that creates and updates Brands, keeping brand codes unique and tying each new
 * brand to an existing channel and its site. CreateAsync builds a brand with placeholder values,
 * then resolves the channel through SetChannelId, which copies both ChannelId and SiteId from the
 * stored channel. It then checks the code through SetCode before applying the remaining setters.
 * UpdateAsync repeats the same steps except the channel step, so it leaves channel and site
 * untouched. Neither method saves the brand; both return the changed instance for the caller to
 * persist.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Site.Exceptions;
using QuaviNia.XTime.Site.Site;

namespace QuaviNia.XTime.Site.Site.Manager
{
    public class BrandsManager : DomainService
    {
        /// <summary>
        /// Used by SetChannelId to look up the channel and read its SiteId.
        /// </summary>
        private readonly IChannelsRepository _channelsRepository;
        private readonly ISitesRepository _sitesRepository;
        /// <summary>
        /// Queried by SetCode to find any brand that already holds the requested code.
        /// </summary>
        private readonly IBrandsRepository _brandsRepository;
        private readonly IBrandCategoriesRepository _brandCategoriesRepository;

        public BrandsManager(
            IChannelsRepository channelsRepository,
            ISitesRepository sitesRepository,
            IBrandsRepository brandsRepository,
            IBrandCategoriesRepository brandCategoriesRepository)
        {
            _channelsRepository = channelsRepository;
            _sitesRepository = sitesRepository;
            _brandsRepository = brandsRepository;
            _brandCategoriesRepository = brandCategoriesRepository;
        }

        /// <summary>
        /// 新增数据操作
        /// </summary>
        /// <param name="channelId"></param>
        /// <param name="name"></param>
        /// <param name="abbreviation"></param>
        /// <param name="ico"></param>
        /// <param name="code"></param>
        /// <param name="initial"></param>
        /// <param name="synopsis"></param>
        /// <param name="status"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public async Task<Brands> CreateAsync(Guid channelId
            , string name, string abbreviation, string? ico
            , string code, string? initial, string? synopsis
            , Enum.Status status, int sort)
        {
            // The empty Code placeholder matters: SetCode treats an empty current code as a new
            // brand and then rejects any existing match, whatever its Id.
            Brands brand = new Brands(GuidGenerator.Create()
                ,Guid.Empty,Guid.Empty
                 , string.Empty, string.Empty, string.Empty
            , string.Empty, string.Empty, string.Empty
            , Enum.Status.Select, 0);

            /*
             此方法里边，不在对默认值为 Guid.Empty 属性赋值。然而此操作，是再方法SetChannelId,SetCode里边设置的。
             */
            

            await SetChannelId(brand, channelId).ConfigureAwait(false);
            // Runs after the channel lookup, so an unknown channel fails first and the code query
            // is skipped.
            await SetCode(brand, code).ConfigureAwait(false);

            brand.SetInitial(initial);
            brand.SetICO(ico);
            brand.SetSort(sort);
            brand.SetStatus(status);
            brand.SetSynopsis(synopsis);

            // Name and abbreviation are set last and throw on null or whitespace; by then channel,
            // code and the other fields are already on the brand object, which is not saved here.
            brand.SetName(name);
            brand.SetAbbreviation(abbreviation);

            return brand;
        }

        /// <summary>
        /// 更新数据操作
        /// </summary>
        /// <param name="name"></param>
        /// <param name="abbreviation"></param>
        /// <param name="ico"></param>
        /// <param name="code"></param>
        /// <param name="initial"></param>
        /// <param name="synopsis"></param>
        /// <param name="status"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        /// <exception cref="DataNotExistsErrorException"></exception>
        public virtual async Task<Brands> UpdateAsync(Brands brand
            , string name, string abbreviation, string? ico
            , string code, string? initial, string? synopsis
            , Enum.Status status, int sort)
        {

            // A null brand is reported as missing data rather than as an argument error.
            if (brand == null)
            { throw new DataNotExistsErrorException(nameof(brand)); }

            // Only the code goes through the uniqueness check here. For example, a brand with Id A
            // and code "abc" updated with "abc" finds itself, the Ids match, and nothing is
            // thrown.
            await SetCode(brand, code).ConfigureAwait(false);

            brand.SetInitial(initial);
            brand.SetICO(ico);
            brand.SetSort(sort);
            brand.SetStatus(status);
            brand.SetSynopsis(synopsis);

            brand.SetName(name);
            brand.SetAbbreviation(abbreviation);

            return brand;
        }

        /// <summary>
        /// 设置编码
        /// </summary>
        /// <param name="code"></param>
        /// <exception cref="DataAlreadyExistsErrorException"></exception>
        public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] 
            Brands brand, [Required(ErrorMessage = "{0}不能为空。")]
            [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
            [MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
        {

            // Compares the stored Code with the trimmed input, and the trimmed value is what gets
            // assigned below. For example, "abc " matches an existing "abc" and is stored as "abc".
            Brands? model = await _brandsRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);

            /*
             此处考虑情况如：
            1：新增的时候，Entity.Code默认和数据库的默认值一样=空；
            2：新增的时候，Entity.Code被设置和数据库的默认值不一样：
            2.1: code查询存在（并不是同一个实体对象）----抛出异常：Code已经存在；
            2.2: code查询不存在（是一个新的Code）----正常新增操作；
            */
            if (string.IsNullOrEmpty(brand.Code))
            {
                if (model != null)
                { throw new DataAlreadyExistsErrorException(nameof(code)); }

            }
            else
            {
                /*
                考虑编辑情况
                1：编辑的时候，Entity.Code未被设置=空，此时只会进行赋值操作，不会触发最外层的if条件判断，也不会调用此类的方法；
                2：编辑的时候，已经将Entity.Code设置为一个新的值，此时会进行价差判断：
                2.1: Id不相同--表示查询到数据（不是同一行Entity）----抛出异常：Code已经存在；
                2.2: Id相同---表示同一行的Entity，不存在 重复Code----赋值操作；
                 */
                if (model != null && model.Id != brand.Id)
                { throw new DataAlreadyExistsErrorException(nameof(code)); }

            }

            // Reached only after both branches pass, so a rejected code leaves the brand's
            // existing Code unchanged.
            brand.Code = code.Trim();
        }

        /// <summary>
        /// 设置栏目编号
        /// </summary>
        /// <param name="channelId"></param>
        /// <exception cref="ParameterValueErrorException"></exception>
        /// <exception cref="DataNotExistsErrorException"></exception>
        private async Task SetChannelId([Required(ErrorMessage = "{0}不能为空。")] 
            Brands brand, [Required(ErrorMessage = "{0}不能为空。")] Guid channelId)
        {
            // An empty Guid is rejected before any query, so no repository call is made for it.
            if (channelId == Guid.Empty)
            { throw new ParameterValueErrorException(nameof(brand)); }
            Channels? channel = await _channelsRepository.FirstOrDefaultAsync(x => x.Id == channelId).ConfigureAwait(false);
            if (channel == null)
            { throw new DataNotExistsErrorException(nameof(channel)); }

            // The Id is read from the loaded channel, which at this point equals channelId.
            brand.ChannelId = channel.Id;
            // SiteId is taken from the channel and not from the caller, so a brand created through
            // CreateAsync gets the site of its channel.
            brand.SiteId = channel.SiteId;
        }
    }
}
