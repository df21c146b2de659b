namespace ShipCraft.NetworkProtocol.MessageData
{
    /// <summary>
    /// Класс для данных игрока
    /// </summary>
    public class PlayerData
    {
        /// <summary>
        /// Определённый id игрока
        /// </summary>
        public int PlayerId { get; set; }
    }

    /// <summary>
    /// Класс для сообщения,котрое может получать и отправлять игрок
    /// </summary>
    public class PlayerChatMessageData : PlayerData
    {
        /// <summary>
        /// Само сообщение,котроое должен получить игрок
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// Класс для получения и отправки сообщения о состоянии(подключен/отключен)
    /// </summary>
    public class PlayerConnectedData : PlayerData
    {
        /// <summary>
        /// Логин игрока
        /// </summary>
        public string Login { get; set; }
    }
}
