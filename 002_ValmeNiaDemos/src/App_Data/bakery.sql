-- The bakery's products; App_Data/bakery.db is made from this file when it is missing.
CREATE TABLE Products (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, Description TEXT NOT NULL, Price DECIMAL NOT NULL, ImageName TEXT);
INSERT INTO Products VALUES
    (1, 'Carrot Cake', 'Carrot cake with sliced almonds', 8.99, 'carrot_cake.jpg'),
    (2, 'Lemon Tart', 'Lemon tart with fresh meringue', 9.99, 'lemon_tart.jpg'),
    (3, 'Cupcakes', 'Vanilla and chocolate cupcakes', 5.99, 'cupcakes.jpg'),
    (4, 'Bread', 'French-style bread', 1.49, 'bread.jpg'),
    (5, 'Pear Tart', 'Glazed pear tart with cinnamon', 5.99, 'pear_tart.jpg');
