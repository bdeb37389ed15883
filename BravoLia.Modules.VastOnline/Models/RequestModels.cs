namespace BravoLia.Modules.VastOnline.Models;

/// <summary>The log-in body.</summary>
internal record LoginRequestModel(string Username, string Password);

/// <summary>The job search body: the branch's jobs changed since UpdatedAfter (all when null), one page of them.</summary>
internal record GetPaginationRequestModel(string? BranchId, DateTime? UpdatedAfter, int Page);
