/*
 * Carries a collection of ISkill values in a public field and has no behaviour, so whoever creates
 * it must fill SavedSkills, which otherwise stays null.
 */
using System.Collections.Generic;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.Services;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels
{
    public class ConfirmApplicationParameters
    {
        public IEnumerable<ISkill> SavedSkills;
    }
}
