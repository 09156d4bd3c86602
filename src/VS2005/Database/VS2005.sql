-- VS2005 sample: the users table of VS2005.DataProvider.User
CREATE TABLE users (
    id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    name nvarchar(50) NOT NULL
)
GO
