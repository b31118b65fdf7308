// Stands in for the game server: the protocol ids and the message codes it reads and answers,
// numbered as the client's BgoProtocol.ProtocolID and its protocols' Request/Reply enums.
namespace GameServer
{
    public enum Protocol : byte
    {
        Login = 0,
        Game = 1,
        Player = 2,
        Catalogue = 3,
        Scene = 4,
        Room = 5,
        Shop = 6,
        Setting = 7,
        Ranking = 8,
        Arena = 9,
        Notification = 10,
        Dialog = 11,
        Story = 12,
        Community = 13,
        Feedback = 14,
        Subscribe = 15,
        Wof = 16,
        Zone = 17,
        Debug = 18,
        Universe = 19
    }

    public static class Messages
    {
        public enum LoginRequest : ushort
        {
            Session = 1
        }

        public enum SceneRequest : ushort
        {
            SceneLoaded = 1,
            Disconnect = 2,
            StopDisconnect = 3,
            QuitLogin = 4
        }

        public enum SceneReply : ushort
        {
            LoadNextScene = 1,
            Disconnect = 100
        }

        public enum PlayerRequest : ushort
        {
            SelectFaction = 15
        }

        public enum PlayerReply : ushort
        {
            Reset = 1,
            ShipInfo = 11,
            AddShip = 15,
            ActiveShip = 17,
            ID = 22,
            Name = 23,
            Faction = 24,
            Experience = 25,
            SpentExperience = 26,
            Level = 27,
            NormalExperience = 28
        }

        public enum CatalogueRequest : ushort
        {
            Card = 1
        }

        public enum CatalogueReply : ushort
        {
            Card = 2
        }

        public enum RoomRequest : ushort
        {
            Enter = 6
        }

        public enum SettingRequest : ushort
        {
            SaveSettings = 1,
            SaveKeys = 2
        }

        public enum SettingReply : ushort
        {
            Settings = 3,
            Keys = 4
        }

        public enum ShopRequest : ushort
        {
            Items = 1
        }

        public enum ShopReply : ushort
        {
            Items = 2
        }

        public enum WofRequest : ushort
        {
            WofVisibleMaps = 3,
            MapInfo = 4
        }

        public enum WofReply : ushort
        {
            WofVisibleMaps = 7,
            MapInfo = 8
        }

        public enum ZoneReply : ushort
        {
            ZoneList = 6
        }

        // The client's TransSceneType, GameLocation, Faction and CardView values this server sends.
        public enum Transition : byte
        {
            None = 0,
            Login = 1
        }

        public enum Location : byte
        {
            Starter = 2,
            Room = 4
        }

        public enum Faction : byte
        {
            Neutral = 0,
            Colonial = 1,
            Cylon = 2
        }

        public enum CardView : ushort
        {
            GUI = 1,
            World = 4,
            Ship = 9,
            Room = 12,
            Reward = 14,
            Price = 19,
            Camera = 26,
            Zone = 39
        }

        // The client's ZoneDataType of the zones this server lists.
        public enum ZoneDataType : byte
        {
            Active = 0
        }

        // The client's ShopCategory, ShipRole and ItemFactory item kind values this server sends.
        public const byte ShopCategoryShip = 6;

        public const byte ItemKindShip = 4;

        public const byte ShipRoleFighter = 1;
    }
}
