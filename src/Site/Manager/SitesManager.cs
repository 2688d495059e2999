/*
 * Builds and edits site entities as a domain service, guarding both paths with a per-tenant
 * feature value that caps how many sites may exist. CreateAsync and UpdateAsync each read the
 * current site count and that feature value, reject when the count is over the limit, then fill
 * every field through the entity's setters and return the entity without saving it through the
 * repository. SetCode runs first in both paths and keeps each trimmed code tied to at most one
 * site.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Services;
using Volo.Abp.Domain.Repositories;
using QuaviNia.XTime.Site.Exceptions;
using QuaviNia.XTime.Site.Enum;
using Volo.Abp.Features;
using Volo.Abp.FeatureManagement;

namespace QuaviNia.XTime.Site.Site.Manager
{
	/// <summary>
	/// 站点领域层
	/// </summary>
	public class SitesManager : DomainService
	{
		#region 构造方法
		/// <summary>
		/// 站点仓储
		/// </summary>
        private readonly ISitesRepository _sitesRepository;
		/// <summary>
		/// 特征检查程序
		/// </summary>
		private readonly IFeatureChecker _featureChecker;
		/// <summary>
		/// 租户特征管理程序
		/// </summary>
		private readonly IFeatureManager _featureManager;

		/// <summary>
		/// 依赖注入构造方法
		/// </summary>
		public SitesManager(ISitesRepository sitesRepository,
		IFeatureChecker featureChecker, IFeatureManager featureManager
		)
		{
            _sitesRepository = sitesRepository;
			_featureChecker = featureChecker;
			_featureManager = featureManager;
		}
		#endregion

		/// <summary>
		/// 创建站点
		/// </summary>
		/// <returns></returns>
		public async Task<Sites> CreateAsync
		(string name, string code,string title,string domain,string synopsis,string logo,string companyName,string companyAddress,string companyTel,string companyEmail,string qq,string weChat,string copyright,string seoTitle,string seoKeyword,string seoDescription, Status status, int sort)
		{
            ///验证租户限制创建站点数量
            var siteCount = await _sitesRepository.GetCountAsync().ConfigureAwait(false);
            // The feature value arrives as a string or null; Convert.ToInt32 turns null into 0, so
            // with no limit set any count, including 0, meets the check below and creation is
            // refused, while a non-numeric value throws a format error.
            var maxSiteCountLimit = await _featureChecker.GetOrNullAsync("Site.EnableCreateSiteCount").ConfigureAwait(false);
            // Using >= keeps the new site within the cap: with a limit of 3, counts 0 to 2 pass
            // and a fourth site is refused.
            if (siteCount >= Convert.ToInt32(maxSiteCountLimit))
            {
                throw new ExceedCreateSiteCountError(
                    Convert.ToInt32(maxSiteCountLimit)
                );
            }
            // Every text field starts empty so that SetCode sees no current code and treats the
            // entity as new, rejecting any code already stored.
            var sites = new Sites(GuidGenerator.Create(), string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
				string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, Status.Enable, 0);
			// The code is checked before the other setters run, so a duplicate code throws before
			// any other field is filled.
			await SetCode(sites, code).ConfigureAwait(false);
			sites.SetName(name);
			sites.SetTitle(title);
			sites.SetDomain(domain);
			sites.SetSynopsis(synopsis);
			sites.SetLogo(logo);
			sites.SetCompanyName(companyName);
			sites.SetCompanyAddress(companyAddress);
			sites.SetCompanyTel(companyTel);
			sites.SetCompanyEmail(companyEmail);
			sites.SetQQ(qq);
			sites.SetWeChat(weChat);
			sites.SetCopyright(copyright);
			sites.SetSEOTitle(seoTitle);
			sites.SetSEOKeyword(seoKeyword);
			sites.SetSEODescription(seoDescription);
            sites.SetStatus(status);
			sites.SetSort(sort);
			// The entity is only built here; nothing in this method inserts it, so the caller must
			// persist it.
			return sites;
		}

		/// <summary>
		/// 编辑站点
		/// </summary>
		/// <returns></returns>
		public virtual async Task<Sites> UpdateAsync([Required(ErrorMessage = "{0}不能为空。")] Guid id,
		string name, string code,string title,string domain,string synopsis,string logo,string companyName,string companyAddress,string companyTel,string companyEmail,string qq,string weChat,string copyright,string seoTitle,string seoKeyword,string seoDescription, Status status, int sort)
		{
            ///验证租户限制创建站点数量
            var siteCount = await _sitesRepository.GetCountAsync().ConfigureAwait(false);
            var maxSiteCountLimit = await _featureChecker.GetOrNullAsync("Site.EnableCreateSiteCount").ConfigureAwait(false);
            // This check is strict: with a limit of 3, three existing sites still allow an edit
            // and only four or more block it, as an edit adds no site.
            if (siteCount > Convert.ToInt32(maxSiteCountLimit))
            {
                throw new ExceedCreateSiteCountError(
                    Convert.ToInt32(maxSiteCountLimit)
                );
            }
            var sites = await _sitesRepository.GetAsync(id).ConfigureAwait(false);
			if (sites == null)
			{
				throw new DataNotExistsErrorException("code");
			}
			// The loaded entity already has a code, so SetCode accepts the given code when the
			// only match is this same site, letting an edit keep its own code.
			await SetCode(sites, code).ConfigureAwait(false);
			sites.SetName(name);
			sites.SetTitle(title);
			sites.SetDomain(domain);
			sites.SetSynopsis(synopsis);
			sites.SetLogo(logo);
			sites.SetCompanyName(companyName);
			sites.SetCompanyAddress(companyAddress);
			sites.SetCompanyTel(companyTel);
			sites.SetCompanyEmail(companyEmail);
			sites.SetQQ(qq);
			sites.SetWeChat(weChat);
			sites.SetCopyright(copyright);
			sites.SetSEOTitle(seoTitle);
			sites.SetSEOKeyword(seoKeyword);
			sites.SetSEODescription(seoDescription);
            sites.SetStatus(status);
			sites.SetSort(sort);
			// Changes are made on the loaded entity and returned; saving them is left to the
			// caller.
			return sites;
		}

		/// <summary>
		/// 设置站点编号
		/// </summary>
		/// <returns></returns>
		public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] Sites site, [Required(ErrorMessage = "{0}不能为空。"), MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。"), MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
		{
            // The lookup matches on the trimmed code, which is also what is stored; a null code
            // throws on Trim.
            var model = await _sitesRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
			// An empty current code marks a site that has none yet, so any stored match counts as
			// a duplicate.
			if (string.IsNullOrEmpty(site.Code))
			{
				if (model != null)
				{
					throw new DataAlreadyExistsErrorException("code");
				}
			}
			else
			{
				// For a site that has a code, a match with another Id is a duplicate, while a
				// match on its own Id passes; for example, re-saving "abc" as " abc" finds itself
				// and is accepted.
				if (model != null && model.Id != site.Id)
				{
					throw new DataAlreadyExistsErrorException("code");
				}
			}
			// Stores the trimmed form, the same form the lookup above compared against.
			site.Code = code.Trim();
		}

    }
}
