using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
static class Req { public const byte LevelKey=200, TypeKey=201, DataKey=202, CodeKey=203, PositionKey=204, TitleKey=205, UsersKey=206, ActionKey=207, TextKey=208, ResultKey=209; }
static partial class Server { static readonly Dictionary<byte, Action<Session, OperationRequest>> Handlers = new() { [0] = Login }; }
