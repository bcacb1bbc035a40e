/*
 * Turns a command name and its arguments into a DTO CommandData and passes it to subscribers
 * through an event. The time comes from ITimeReader when the public RegisterCommand is called, and
 * the arguments are serialized with ISerializer. The constructor subscribes a listener it requires
 * to be non-null. Dispose swaps every handler for a no-op.
 */
using System;
using JaltaBex.Shared.Dto.Commands;
using DtoCommandData = JaltaBex.Shared.Dto.Commands.CommandData;
using JaltaBex.Shared.Dto.Entity;
namespace JaltaBex.Shared.Bl
{
    public class CommandRegisterEventArgs : EventArgs
    {
        public DtoCommandData Command { get; set; }
    }
    public class CommandRegistrator : ICommandRegistrator, IDisposable
    {
       
        public event EventHandler<CommandRegisterEventArgs> OnCommandRegister;
        private readonly ITimeReader _timeReader;
        private readonly ISerializer _serializer;



        public CommandRegistrator(ITimeReader timeReader, ISerializer serializer, EventHandler<CommandRegisterEventArgs> commandRegisterListener)
        {
            if(commandRegisterListener == null)
                throw new ArgumentNullException("commandRegisterListener");
            if(serializer == null)
                throw new ArgumentNullException("serializer");

            _timeReader = timeReader;
            _serializer = serializer;
            OnCommandRegister += commandRegisterListener;
        }


        private void RegisterCommand(DateTime time, CommandNames commandName, CommandArgs args)
        {
            // If there are no handlers, the method returns before serializing anything.
            if(OnCommandRegister == null)
                return;
            // Null args produce a command whose Data is null.
            var data =  args != null?_serializer.Serialize(args):null;
            DtoCommandData command = new DtoCommandData
                                {
                                    Time = time,
                                    Name = commandName,
                                    Data = data
                                };
            OnCommandRegister(this,new CommandRegisterEventArgs
                                   {Command = command});
        }

		protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are replaced rather than set to null, so registrations after Dispose
                // still serialize and raise the event, but nobody receives it.
                OnCommandRegister = (sender, eventArgs) => { }; 
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        

        public void RegisterCommand(CommandNames command, CommandArgs args)
        {
            RegisterCommand(_timeReader.Time, command, args);
        }
    }
}
