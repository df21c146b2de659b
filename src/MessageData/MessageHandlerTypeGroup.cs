namespace ShipCraft.NetworkProtocol.MessageData
{
    /// <summary>
    /// Класс для группы обработчиков сообщений
    /// </summary>
    public static class MessageHandlerTypeGroup
    {
        /// <summary>
        /// Группа связанная с игроком(для их работы) общий принцип
        /// </summary>
        public static readonly MessageHandlerType[] PlayerData = { // так как в этом классе все данные игрока связанны между собой, то их можно поместить в одну группу
            MessageHandlerType.PlayerChatMessage,
            MessageHandlerType.PlayerConnectedData,
            MessageHandlerType.PlayerDisconnect
        };
    }
}
