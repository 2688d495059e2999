/*
 * Records who invited a user as up to two relationship rows. CreateAsync resolves a mystery code
 * to its owner through SetInviterId and saves a layer-1 row from the new user to that owner.
 * SetNextLayerInviterId then looks up the owner's own layer-1 row and, if it finds one, fills a
 * layer-2 row that CreateAsync saves, pointing at the owner's inviter. UpdateStatusAsync changes
 * the status of one existing row by its id. The two private helpers only fill in the object passed
 * to them, and every read and write goes through the two repositories.
 */
using System;
using System.Linq;

namespace QuaviNia.XTime.Site.User.Manager
{
    using Exceptions;
    using Helper;
    using Microsoft.Extensions.Logging;
    using Common;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Threading.Tasks;
    using Volo.Abp.Domain.Repositories;
    using Volo.Abp.Domain.Services;

    /// <summary>
    /// 用户上下线关系 管理器。
    /// </summary>
    public class UserRelationshipsManager : DomainService
    {
        /// <summary>
        /// 神秘码 仓库。
        /// </summary>
        private readonly IMysteryCodesRepository _mysteryCodesRepository;
        /// <summary>
        /// 用户上下线关系 仓库。
        /// </summary>
        private readonly IUserRelationshipsRepository _userRelationshipsRepository;

        private readonly ILogger<UserRelationshipsManager> _logger;
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="mysteryCodesRepository"></param>
        /// <param name="userRelationshipsRepository"></param>
        /// <param name="logger"></param>
        public UserRelationshipsManager(IMysteryCodesRepository mysteryCodesRepository,
            IUserRelationshipsRepository userRelationshipsRepository,
            ILogger<UserRelationshipsManager> logger)
        {
            _mysteryCodesRepository = mysteryCodesRepository;
            _userRelationshipsRepository = userRelationshipsRepository;

            _logger = logger;
        }
        /// <summary>
        /// 创建 用户上下线关系。
        /// </summary>
        /// <param name="userId">用户id。</param>
        /// <param name="mysteryCode">神秘码。</param>
        /// <param name="status">状态。</param>
        /// <returns></returns>
        /// <exception cref="DataNotExistsErrorException"></exception>
        /// <exception cref="ParameterValueErrorException"></exception>
        public async Task<UserRelationships> CreateAsync(Guid userId, string mysteryCode, Enum.User.UserRelationshipStatus status)
        {
            // The placeholder starts with empty ids and Blocked status. SetInviterId overwrites
            // the ids and layer, and any exception it throws stops the method before anything is
            // inserted.
            var userRelationships = new UserRelationships(System.Guid.Empty, System.Guid.Empty, System.Guid.Empty, Enum.User.UserRelationshipStatus.Blocked);
            await SetInviterId(userRelationships, userId, mysteryCode).ConfigureAwait(false);

            userRelationships.SetStatus(status);
            // The true argument asks the repository to save at once, so the direct row is written
            // before the second-layer lookup runs.
            userRelationships = await this._userRelationshipsRepository.InsertAsync(userRelationships, true).ConfigureAwait(false);

            // If the inviter has no layer-1 row of their own, SetNextLayerInviterId returns
            // without touching this record, and it is not inserted.
            var nextLayerRelationships = new UserRelationships(System.Guid.Empty, System.Guid.Empty, System.Guid.Empty, Enum.User.UserRelationshipStatus.Blocked);
            // Example: C signs up with B's code, and B already has the row (B, A, layer 1). This
            // fills (C, A, layer 2), so C is linked to both B and A.
            await SetNextLayerInviterId(nextLayerRelationships, userId, userRelationships.InviterId).ConfigureAwait(false);

            // The Guid.Empty set by the constructor stays in UserId only on the path where the
            // helper found nothing, because otherwise it sets UserId, InviterId and Layer
            // together.
            if (nextLayerRelationships.UserId != Guid.Empty)
            {
                // The second-layer row takes the same status as the direct one.
                nextLayerRelationships.SetStatus(status);
                nextLayerRelationships = await this._userRelationshipsRepository.InsertAsync(nextLayerRelationships, true).ConfigureAwait(false);
            }

            // Only the direct relationship is returned. A second-layer row is saved but not
            // handed back.
            return userRelationships;
        }
        /// <summary>
        /// 更新 用户上下线关系 状态。
        /// </summary>
        /// <param name="id"></param>
        /// <param name="status">状态。</param>
        /// <returns></returns>
        /// <exception cref="DataNotExistsErrorException"></exception>
        /// <exception cref="ParameterValueErrorException"></exception>
        public async Task<UserRelationships> UpdateStatusAsync(Guid id, Enum.User.UserRelationshipStatus status)
        {
            // Looks the row up by its own Id, not by user id.
            var userRelationship = await this._userRelationshipsRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
            if (userRelationship == null)
            {
                throw new DataNotExistsErrorException(nameof(userRelationship));
            }

            // Only the status changes on the loaded entity before it is written back with
            // UpdateAsync.
            userRelationship.SetStatus(status);

            userRelationship = await this._userRelationshipsRepository.UpdateAsync(userRelationship).ConfigureAwait(false);

            return userRelationship;
        }
        /// <summary>
        /// 设置上线。
        /// </summary>
        /// <exception cref="DataNotExistsErrorException"></exception>
        /// <exception cref="ParameterValueErrorException"></exception>
        private async Task SetInviterId([Required(ErrorMessage = "{0}不能为空。")] UserRelationships userRelationships, [Required(ErrorMessage = "{0}不能为空。")] Guid userId,
            [Required(ErrorMessage = "{0}不能为空。")]
            [MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")]
            [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
            string mysteryCode, int layer = 1)
        {
            // A code with no matching stored Code ends the whole creation with
            // DataNotExistsErrorException.
            var mysteryCodes = await this._mysteryCodesRepository.FirstOrDefaultAsync(x => x.Code == mysteryCode).ConfigureAwait(false);
            if (mysteryCodes == null)
            {
                throw new DataNotExistsErrorException(nameof(mysteryCodes));
            }

            // The Config text must deserialize to a non-null list of Key/Value objects, otherwise
            // creation fails.
            var config = JsonHelper.Deserialize<List<MysteryCodesConfigDto>>(mysteryCodes.Config);
            if (config == null)
            {
                throw new DataNotExistsErrorException(nameof(config));
            }

            // The code's owner becomes the inviter. A code with no owner raises
            // DataNotExistsErrorException, while an owner id of Guid.Empty raises
            // ParameterValueErrorException.
            if (mysteryCodes.UserId == null)
            {
                throw new DataNotExistsErrorException("UserId");
            }
            var inviterId = mysteryCodes.UserId.Value;
            if (inviterId == Guid.Empty)
            {
                throw new ParameterValueErrorException(nameof(inviterId));
            }

            userRelationships.UserId = userId;
            userRelationships.InviterId = inviterId;
            // Layer defaults to 1, and any value of zero or below is clamped to 1.
            userRelationships.Layer = layer <= 0 ? 1 : layer;
        }
        /// <summary>
        /// 设置上线的上线。
        /// </summary>
        /// <exception cref="ParameterValueErrorException"></exception>
        private async Task SetNextLayerInviterId([Required(ErrorMessage = "{0}不能为空。")] UserRelationships userRelationships,
            [Required(ErrorMessage = "{0}不能为空。")] Guid userId,
            [Required(ErrorMessage = "{0}不能为空。")] Guid inviterId, int layer = 2)
        {
            // This check does not fire when called from CreateAsync, because SetInviterId has
            // already rejected an empty inviter.
            if (inviterId == Guid.Empty)
            {
                throw new ParameterValueErrorException(nameof(inviterId));
            }

            // With the default layer 2, this finds a row where the inviter is the user at layer 1,
            // which holds the inviter's own direct inviter. If several rows match,
            // FirstOrDefaultAsync takes whichever the query returns first.
            var inviterRelationShip = await this._userRelationshipsRepository.FirstOrDefaultAsync(x => x.UserId == inviterId && x.Layer == layer - 1).ConfigureAwait(false);
            if (inviterRelationShip == null)
            {
                return;
            }

            userRelationships.UserId = userId;
            // The new row points past the inviter to the inviter's inviter.
            userRelationships.InviterId = inviterRelationShip.InviterId;
            // Any layer of 1 or below becomes 2, so this row never shares layer 1 with the direct
            // row.
            userRelationships.Layer = layer <= 1 ? 2 : layer;
        }
        /// <summary>
        /// 神秘码 配置 JSON 反序列化 传输类。
        /// </summary>
        private class MysteryCodesConfigDto
        {
            /// <summary>
            /// Each element of the Config JSON array must have this shape to deserialize.
            /// </summary>
            public string Key { get; set; }
            public string Value { get; set; }
        }
    }
}
