/*
 * Accepts named commands with their arguments, and offers an event that lets listeners observe
 * registrations.
 */
using System;
using JaltaBex.Shared.Dto.Commands;

namespace JaltaBex.Shared.Bl
{
    public interface ICommandRegistrator
    {
        void RegisterCommand(CommandNames command, CommandArgs args);

        event EventHandler<CommandRegisterEventArgs> OnCommandRegister;
    }
}
